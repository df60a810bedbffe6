namespace Sofa.CliArguments;

/// <summary>
/// The keys that select an option, e.g. "-h" and "-help". Empty and Keyless have no keys: they
/// mark the option for a command line without arguments and the one for arguments without a key.
/// </summary>
public class OptionKeys(params string[] keys)
{
    public static readonly OptionKeys Empty = new();
    public static readonly OptionKeys Keyless = new();

    public string[] Keys { get; } = keys;

    public override string ToString() => string.Join(", ", Keys);
}
