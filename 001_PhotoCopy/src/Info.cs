using System.Reflection;

namespace PhotoCopy;

internal class Info
{
    /// <summary>
    /// Shows three version parts, e.g. 1.4.2 for assembly version 1.4.2.0.
    /// </summary>
    public static string Caption
    {
        get
        {
            var version = Assembly.GetEntryAssembly().GetName().Version;
            var versionText = $"{version.Major}.{version.Minor}.{version.Build}";
            return $"PhotoCopy (v{versionText})";
        }
    }
}
