/*
 * Opens a path through the shell, so a folder opens in its default viewer instead of being run as
 * a program.
 */
using System.Diagnostics;

namespace PhotoCopy;

public class Process2
{
	public static void Start(string fileName)
	{
		Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
	}
}
