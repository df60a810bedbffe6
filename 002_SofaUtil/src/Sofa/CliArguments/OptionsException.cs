namespace Sofa.CliArguments;

/// <summary>
/// A command line that can't be used; the message tells the user why.
/// </summary>
public class OptionsException(string message) : Exception(message);

/// <summary>
/// Ends the program without a message once an option has done all there is to do, e.g. shown the
/// help.
/// </summary>
public class OptionsExitException() : OptionsException("");
