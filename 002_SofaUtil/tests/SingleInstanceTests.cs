/*
 * Checks that two SingleInstance objects sharing one name report first and later correctly, and
 * that arguments sent by the later one reach the handler started on a SingleInstanceServer.
 */
using Sofa.Util.AppLifecycle;
using Sofa.Util.AppLifecyle;

namespace SofaUtil.Tests;

public class SingleInstanceTests
{
    [Fact]
    public void LaterInstanceSendsItsArgumentsToTheFirst()
    {
        // The GUID suffix makes the name unique to this run.
        var appName = "SofaUtilTests" + Guid.NewGuid().ToString("N");
        var first = new SingleInstance(appName);
        var received = new TaskCompletionSource<string[]>();
        var server = new SingleInstanceServer(appName);
        // TrySetResult, unlike SetResult, does not throw when a repeated send delivers the
        // arguments again.
        server.Start(arguments => Task.FromResult(received.TrySetResult(arguments)));
        var later = new SingleInstance(appName);

        // The server may not listen yet, so the arguments are sent again until they arrive.
        for (var i = 0; i < 100 && !received.Task.IsCompleted; i++)
        {
            later.SendArguments(["a b", "c"]);
            received.Task.Wait(50);
        }
        server.Stop();

        Assert.True(first.IsFirstInstance);
        Assert.False(later.IsFirstInstance);
        // The argument "a b" must arrive as one element, not split at its space.
        Assert.Equal(["a b", "c"], received.Task.Result);
    }
}
