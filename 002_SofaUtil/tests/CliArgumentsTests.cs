/*
 * Checks ArgumentParser with four options that record their calls in one list: the empty option,
 * -h/-help, the keyless option and -p, which takes a parameter. The p option also records the
 * length of the help it gets, so the value can be compared with GetHelp.
 */
using Sofa.CliArguments;
using Sofa.CliArguments.Util;

namespace SofaUtil.Tests;

public class CliArgumentsTests
{
    private readonly List<string> calls = [];

    private Options Options() =>
    [
        new() { OptionKeys = OptionKeys.Empty, OnOption = _ => calls.Add("empty") },
        new() { OptionKeys = new("-h", "-help"), OnOption = _ => calls.Add("h"), OptionHelp = "shows the help" },
        new() { OptionKeys = OptionKeys.Keyless, OnOption = arguments => calls.Add(arguments.Value) },
        new()
        {
            OptionKeys = new("-p"),
            OnOption = arguments => calls.Add("p " + arguments.Value + " " + arguments.OptionHelp.Length),
            ParametersHelp = "<pattern>",
            OptionHelp = "sets the pattern"
        },
    ];

    private void Parse(params string[] args)
        => new ArgumentParser { ExceptionOnUnknownOption = true }.Parse(new() { AsArray = args }, Options());

    [Fact]
    public void GivenOptionsAreCalledOnceInTheOrderOfTheOptions()
    {
        Parse("-p", "yyyy", "/a/my photos", "-help", "/b");

        // Calls follow the order of the options, not of the arguments, and the path with a space
        // comes back quoted.
        Assert.Equal(["h", "\"/a/my photos\" /b", $"p yyyy {Options().GetHelp().Length}"], calls);
        Assert.Equal(["/a/my photos", "/b"], calls[1].SplitConsiderDoubleQuotes());
    }

    [Fact]
    public void NoArgumentsCallsTheEmptyOptionAndNoKeylessArgumentsNotKeyless()
    {
        // Parse without arguments calls only empty; -h alone calls no keyless option.
        Parse();
        Parse("-h");

        Assert.Equal(["empty", "h"], calls);
    }

    [Fact]
    public void UnknownKeyThrowsWhenAskedToAndIsIgnoredOtherwise()
    {
        Assert.Equal("Unknown option -x", Assert.Throws<OptionsException>(() => Parse("-h", "-x")).Message);
        // The exception comes before any option is called, though -h was read first.
        Assert.Empty(calls);

        // Without the flag, -x is skipped.
        new ArgumentParser().Parse(new() { AsArray = ["-x", "-h"] }, Options());
        Assert.Equal(["h"], calls);
    }

    [Fact]
    public void MissingParameterThrowsNamingTheOption()
    {
        Assert.Contains("-p", Assert.Throws<OptionsException>(() => Parse("/a", "-p")).Message);
    }

    [Fact]
    public void HelpHasALineForEachOptionWithKeys()
    {
        var lines = Options().GetHelp().Split(Environment.NewLine);

        // The empty and keyless options have no keys and get no line.
        Assert.Equal(2, lines.Length);
        Assert.Matches("^-h, -help +shows the help$", lines[0]);
        Assert.Matches("^-p <pattern> +sets the pattern$", lines[1]);
    }

    [Fact]
    public void SplitConsiderDoubleQuotesDropsQuotesAndEmptyParts()
    {
        Assert.Equal(["a", "b c", "d"], "  a \"b c\"  \"\" d ".SplitConsiderDoubleQuotes());
    }
}
