/*
 * Receives argument lists from later launches of the app over a named pipe built from the app
 * name, and passes each list to an async callback supplied by the caller. Start runs a loop on the
 * thread pool. Each pass opens a single-client pipe, waits for a connection, reads lines until the
 * stream ends, then awaits the callback. Stop cancels the shared token source, which ends the loop
 * once a pending wait or read sees the cancellation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

namespace Sofa.Util.AppLifecycle
{
    public class SingleInstanceServer
    {
        private readonly string appName;
        private readonly CancellationTokenSource cts;

        public SingleInstanceServer(string appName)
        {
            this.appName = appName;
            cts = new CancellationTokenSource();
        }

        /// <summary>
        /// Start listening for argument sent by new instance.
        /// </summary>
        public void Start(Func<string[], Task> onArgumentsAsync, CancellationToken token = default)
        {
            // Cancelling either Stop's source or the caller's token ends the loop.
            var linked = CancellationTokenSource.CreateLinkedTokenSource(cts.Token, token);
            _ = Task.Run(() => RunServerAsync(onArgumentsAsync, linked.Token));
        }

        /// <summary>
        /// Stop listening for argument sent by new instance.
        /// </summary>
        public void Stop() => cts.Cancel();

        private async Task RunServerAsync(Func<string[], Task> onArgumentsAsync, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    // Only one server instance is allowed, so one sender is served at a time.
                    using (NamedPipeServerStream server = new NamedPipeServerStream(
                        appName + "Pipe", PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
                    {
                        await server.WaitForConnectionAsync(token);
                        using (var reader = new StreamReader(server))
                        {
                            List<string> args = new List<string>();
                            string line = null;
                            // Each line becomes one argument, so "a\nb" gives ["a", "b"].
                            while (!reader.EndOfStream && 
                                (line = await reader.ReadLineAsync(token)) != null)
                            {
                                args.Add(line);
                            }
                            // The next connection is accepted only after this callback completes.
                            await onArgumentsAsync(args.ToArray());
                        }
                    }
                }
                catch (OperationCanceledException) { break; }   // Ignore cancellation.
                catch { }   // Ignore all exceptions.
            }
        }
    }
}
