/*
 * Starts a file through the shell, so documents, folders and URLs open with their associated
 * program; the created Process is not kept or awaited.
 */
using System.Diagnostics;

namespace Sofa.Util.Helpers;

public class Process2
{
    public static void Start(string fileName)
    {
        var startInfo = new ProcessStartInfo(fileName)
        {
            UseShellExecute = true
        };
        Process.Start(startInfo);
    }

    public static void Start(string fileName, string arguments)
    {
        var startInfo = new ProcessStartInfo(fileName, arguments)
        {
            UseShellExecute = true
        };
        Process.Start(startInfo);
    }
}
