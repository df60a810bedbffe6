namespace Sofa.CliArguments;

public class Option
{
    public required OptionKeys OptionKeys { get; init; }

    public required Action<OptionArguments> OnOption { get; init; }

    public string? OptionHelp { get; init; }

    /// <summary>
    /// An option with parameters help takes the argument after its key as its parameter.
    /// </summary>
    public string? ParametersHelp { get; init; }
}

/// <summary>
/// What an option gets when it is called: its parameter, or for Keyless all keyless arguments in
/// one string, and the help of all options.
/// </summary>
public class OptionArguments
{
    public string Value { get; init; } = "";

    public string OptionHelp { get; init; } = "";
}
