/*
 * Reads and writes per-user file associations on Windows. Get looks up several values for one
 * extension and puts each in its own try, so one failed lookup leaves the others intact:
 * executable and friendly app name from the Shell association API, ProgId from Explorer's
 * UserChoice key, a fallback executable parsed from that ProgId's open command, and a read-only
 * flag. Set registers a new ProgId under HKCU Software\Classes and points the extension at it.
 * CleanSettings removes ProgIds named like the ones Set makes, both from Classes and from
 * Explorer's OpenWithProgids list.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text;
using Microsoft.Win32;
using Sofa.Assoc;

namespace Sofa.Util.Assoc;

[SupportedOSPlatform("windows")]
public static class FileAssociation
{
    /// <summary>
    /// The return value is an HRESULT, zero on success; pcchOut gives the buffer size in characters
    /// on input and carries back the length written or needed.
    /// </summary>
    [DllImport("Shlwapi.dll", CharSet = CharSet.Unicode)]
    private static extern uint AssocQueryString(AssocF flags, AssocStr str, string pszAssoc, string? pszExtra, [Out] StringBuilder pszOut, ref uint pcchOut);

    public static FileAssociationInfo Get(FileExtension extension)
    {
        // The record is init-only, so each value found is added by building a copy with `with`.
        var info = new FileAssociationInfo { Extension = extension };

        try
        {
            var execPathStr = TryAssocQueryString(AssocStr.Executable, extension.Extension);
            if (!string.IsNullOrEmpty(execPathStr))
            {
                info = info with { ExecutableFile = new FileInfo(execPathStr) };
            }
        }
        catch
        {
            // ignored
        }

        try
        {
            var appName = TryAssocQueryString(AssocStr.FriendlyAppName, extension.Extension);
            if (!string.IsNullOrEmpty(appName))
            {
                info = info with { FriendlyName = appName };
            }
        }
        catch
        {
            // ignored
        }
        
        try
        {
            var userChoicePath = $@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\{extension}\UserChoice";
            using var userChoiceKey = Registry.CurrentUser.OpenSubKey(userChoicePath);
            if (userChoiceKey != null)
            {
                var progId = userChoiceKey.GetValue("ProgId") as string;
                if (!string.IsNullOrEmpty(progId)) info = info with { ProgId = progId };
            }
        }
        catch
        {
            // ignored
        }

        // The fallback runs only when the Shell lookup gave no executable, and it needs the ProgId
        // read in the step above, so this step must come after it.
        if (info.ExecutableFile == null && !string.IsNullOrEmpty(info.ProgId))
        {
            try
            {
                if (Registry.GetValue($@"HKEY_CLASSES_ROOT\{info.ProgId}\shell\open\command", "", null) is string command 
                    && !string.IsNullOrEmpty(command))
                {
                    info = info with { ExecutableFile = new FileInfo(ExtractExePathFromCommand(command)!) };
                }
            }
            catch
            {
                // ignored
            }
        }

        try
        {
            var hashPath = $@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\{extension}\UserChoice";
            using var userChoiceKey = Registry.CurrentUser.OpenSubKey(hashPath);
            if (userChoiceKey != null)
            {
                // Any non-empty Hash value under UserChoice marks the association read-only; the
                // value itself is not checked.
                if (userChoiceKey.GetValue("Hash") is string hash && !string.IsNullOrEmpty(hash))
                    info = info with { IsReadOnly = true };
            }
        }
        catch
        {
            // ignored
        }
        
        return info;
    }

    /// <summary>
    /// Starts with 260 chars. On E_POINTER, retries once with the size the first call wrote to cchOut.
    /// Any other failure gives null.
    /// </summary>
    private static string? TryAssocQueryString(AssocStr what, string extension)
    {
        var sb = new StringBuilder(capacity: 260);
        var cchOut = (uint) sb.Capacity;
        var result = AssocQueryString(AssocF.None, what, extension, null, sb, ref cchOut);
        if (result == 0)
            return sb.ToString();
        if (result == 0x80004003) // E_POINTER: buffer too small
        {
            sb = new StringBuilder(capacity: (int) cchOut);
            result = AssocQueryString(AssocF.None, what, extension, null, sb, ref cchOut);
            if (result == 0)
                return sb.ToString();
        }

        return null;
    }

    /// <summary>
    /// A quoted path ends at the next quote, so "\"C:\Apps\view.exe\" \"%1\"" gives
    /// C:\Apps\view.exe. An unquoted path ends at the first space, so "notepad.exe %1" gives
    /// notepad.exe. An unclosed or empty quote gives null.
    /// </summary>
    private static string? ExtractExePathFromCommand(string command)
    {
        if (string.IsNullOrEmpty(command))
            return null;

        command = command.Trim();

        if (command.StartsWith('"'))
        {
            var endQuote = command.IndexOf('"', 1);
            if (endQuote > 1)
                return command.Substring(1, endQuote - 1);
        }
        else
        {
            var firstSpace = command.IndexOf(' ');
            return firstSpace > 0 ? command.Substring(0, firstSpace) : command;
        }

        return null;
    }

    public static void Set(FileExtension extension, FileInfo executableFile)
    {
        if (string.IsNullOrEmpty(extension.Extension))
            throw new ArgumentException("Extension cannot be empty", nameof(extension));
        if (!executableFile.Exists)
            throw new ArgumentException("Executable file does not exist", nameof(executableFile));

        // Every call makes a new ProgId, and older ones stay registered until CleanSettings
        // removes them. For example, Viewer.exe and .txt give Viewer-<12 hex digits>.txt.
        var appId = Guid.NewGuid().ToString("N").Substring(0, 12);
        var progId = Path.GetFileNameWithoutExtension(executableFile.Name) + "-" + appId + extension.Extension;
        var command = $"shell\\open\\command";
        string progIdKeyPath = $@"Software\Classes\{progId}\{command}";

        using (var key = Registry.CurrentUser.CreateSubKey(progIdKeyPath))
        {
            // Both the executable and %1 are quoted so that paths with spaces stay whole; %1
            // stands for the opened file's path.
            key.SetValue("", $"\"{executableFile}\" \"%1\"");
        }

        // The extension key's default value names the ProgId, and this is what links the extension
        // to the command written above.
        using (var extKey = Registry.CurrentUser.CreateSubKey($@"Software\Classes\{extension.Extension}"))
        {
            extKey.SetValue("", progId);
        }

        Console.WriteLine($"Set: {extension.Extension} → {executableFile} ({progId})");
    }

    public static bool CleanSettings(FileExtension extension, FileInfo executableFile)
    {
        if (string.IsNullOrEmpty(extension.Extension))
            throw new ArgumentException("Extension cannot be empty", nameof(extension));

        var result = true;

        // &= does not short-circuit, so the second cleanup runs even when the first fails. The
        // result is true only if both keys open and every delete succeeds.
        result &= CleanOldProgIds("Software\\Classes", keys => keys.GetSubKeyNames(),
            (keys, key) => keys.DeleteSubKeyTree(key, false), extension, executableFile);
        
        result &= CleanOldProgIds($@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\{extension.Extension}\OpenWithProgids",
            keys => keys.GetValueNames(),
            (keys, key) => keys.DeleteValue(key, false), extension, executableFile);

        return result;
    }

    /// <summary>
    /// Selects names that start with the executable's base name and end with the extension,
    /// ignoring case. Returns false when the key is missing or any delete throws; a failed delete
    /// does not stop the rest.
    /// </summary>
    private static bool CleanOldProgIds(string subKey, Func<RegistryKey, string[]> getSubKeys,
        Action<RegistryKey, string>? deleteAction, FileExtension extension, FileInfo executableFile)
    {
        using var openSubKey = Registry.CurrentUser.OpenSubKey(subKey, true);
        if (openSubKey == null) return false;

        var result = true;
        var appName = Path.GetFileNameWithoutExtension(executableFile.Name);
        var subNames = getSubKeys(openSubKey)
            .Where(name => name.StartsWith(appName, StringComparison.OrdinalIgnoreCase) &&
                           name.EndsWith(extension.Extension, StringComparison.OrdinalIgnoreCase));

        foreach (var name in subNames)
        {
            try
            {
                deleteAction?.Invoke(openSubKey, name);
            }
            catch (Exception)
            {
                result = false;
            }
        }

        return result;
    }

    [Flags]
    private enum AssocF : uint
    {
        None = 0
    }

    /// <summary>
    /// These values go straight to AssocQueryString and must match the native ASSOCSTR numbers.
    /// </summary>
    private enum AssocStr
    {
        Command = 1,
        Executable = 2,
        FriendlyAppName = 4,
        ProgId = 20
    }
}
