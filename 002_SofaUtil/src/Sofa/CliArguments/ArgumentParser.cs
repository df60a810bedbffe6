using Sofa.Util.Helpers;

namespace Sofa.CliArguments;

public class ArgumentParser
{
    /// <summary>
    /// When set, a key that no option has throws an OptionsException; otherwise it is ignored.
    /// </summary>
    public bool ExceptionOnUnknownOption { get; init; }

    /// <summary>
    /// Reads all arguments first, then calls each given option once, in the order of the options,
    /// so an option may use what an earlier one has set. No arguments at all calls Empty.
    /// </summary>
    public void Parse(Arguments arguments, Options options)
    {
        var args = arguments.AsArray;
        var given = new Dictionary<Option, string>();
        var keyless = new List<string>();

        void Give(OptionKeys optionKeys, string value)
        {
            foreach (var option in options.Where(option => option.OptionKeys == optionKeys))
            {
                given[option] = value;
            }
        }

        if (args.Length == 0)
        {
            Give(OptionKeys.Empty, "");
        }

        for (var i = 0; i < args.Length; i++)
        {
            var arg = args[i];
            if (!arg.StartsWith('-'))
            {
                // Quoted, so that SplitConsiderDoubleQuotes gives the argument back whole.
                keyless.Add(arg.Contains(' ') ? $"\"{arg}\"" : arg);
                continue;
            }

            var option = options.FirstOrDefault(option => option.OptionKeys.Keys.Contains(arg));
            if (option == null)
            {
                if (ExceptionOnUnknownOption)
                {
                    throw new OptionsException($"Unknown option {arg}");
                }
                continue;
            }

            var value = "";
            if (option.ParametersHelp != null)
            {
                if (i + 1 == args.Length)
                {
                    throw new OptionsException($"Option {arg} needs a parameter {option.ParametersHelp}");
                }
                value = args[++i];
            }
            given[option] = value;
        }

        if (keyless.Count > 0)
        {
            Give(OptionKeys.Keyless, keyless.SpaceDelimitedString());
        }

        var help = options.GetHelp();
        foreach (var option in options.Where(given.ContainsKey))
        {
            option.OnOption(new() { Value = given[option], OptionHelp = help });
        }
    }
}
