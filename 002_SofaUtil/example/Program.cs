using Sofa.Util.AppLifecycle;
using Sofa.Util.AppLifecyle;
using Sofa.Util.Helpers;

// Started twice: the second start hands its arguments to the first, which prints them and ends.
var singleInstance = new SingleInstance("SofaUtilExample");
if (!singleInstance.IsFirstInstance)
{
    singleInstance.SendArguments(args);
    Console.WriteLine("Sent to the first instance: " + args.SpaceDelimitedString());
    return;
}

var received = new TaskCompletionSource();
var server = new SingleInstanceServer("SofaUtilExample");
server.Start(arguments =>
{
    Console.WriteLine("First instance received: " + arguments.SpaceDelimitedString());
    received.SetResult();
    return Task.CompletedTask;
});
Console.WriteLine("First instance: waiting for the arguments of a second start");
await received.Task;
server.Stop();
