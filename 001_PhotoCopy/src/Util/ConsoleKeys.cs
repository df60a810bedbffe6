/*
 * Runs the action once if any key is waiting, then discards all pending keys, so a burst of
 * presses triggers it only once.
 */
namespace PhotoCopy.Util;

internal class ConsoleKeys
{
    private Action action;

    public ConsoleKeys(Action action)
    {
        this.action = action;
    }

    public void Process()
    {
        if (Console.KeyAvailable)
        {
            action();
            while (Console.KeyAvailable)
            {
                Console.ReadKey(intercept: true);
            }
        }
    }
}
