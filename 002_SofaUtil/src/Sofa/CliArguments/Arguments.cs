/*
 * Holds the command line for ArgumentParser, an empty array by default.
 */
namespace Sofa.CliArguments;

public class Arguments
{
    public string[] AsArray { get; init; } = [];
}
