/*
 * An immutable description of one extension's association, filled step by step by
 * FileAssociation.Get through with-copies. All values are init-only, unset ones stay null, and
 * IsUwp is computed from the ProgId rather than stored.
 */
using System.Diagnostics;
using Sofa.Util.Assoc;

namespace Sofa.Assoc;

public record FileAssociationInfo
{
    public FileAssociationInfo()
    {
        // A new instance gets the shared empty extension rather than null, and is not read-only.
        Extension = FileExtension.Empty;
        IsReadOnly = false;
    }

    /// <summary>
    /// Hidden from the debugger so that each value shows once, through its property.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly FileExtension extension;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly FileInfo? executableFile;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly string? progId;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly string? friendlyName;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly bool isReadOnly;

    public FileExtension Extension
    {
        get => extension;
        init => extension = value;
    }

    public FileInfo? ExecutableFile
    {
        get => executableFile;
        init => executableFile = value;
    }

    public string? ProgId
    {
        get => progId;
        init => progId = value;
    }

    public string? FriendlyName
    {
        get => friendlyName;
        init => friendlyName = value;
    }

    public bool IsUwp => ProgId?.StartsWith("AppX", StringComparison.OrdinalIgnoreCase) == true;

    public bool IsReadOnly
    {
        get => isReadOnly;
        init => isReadOnly = value;
    }
}
