namespace Sofa.CliArguments;

public class Options : List<Option>
{
    /// <summary>
    /// A line for each option that has keys: its keys, its parameters and its help.
    /// </summary>
    public string GetHelp() => string.Join(Environment.NewLine, this
        .Where(option => option.OptionKeys.Keys.Length > 0)
        .Select(option => $"{$"{option.OptionKeys} {option.ParametersHelp}",-20} {option.OptionHelp}".TrimEnd()));
}
