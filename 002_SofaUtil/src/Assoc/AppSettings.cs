/*
 * Opens the Windows default apps page through the shell.
 */
using System.Diagnostics;

namespace Sofa.Util.Assoc;

public class AppSettings
{
    public static void Open() => Process.Start(new ProcessStartInfo("ms-settings:defaultapps") { UseShellExecute = true });
}
