/*
 * Retries a synchronous or asynchronous call after exceptions of accepted types, waiting a fixed
 * delay between tries. The Action and Func<Task> overloads wrap the call in one that returns null,
 * so every path shares the generic loops. The single-Type overloads wrap that type in a one-item
 * array.
 */
using System;

namespace Sofa.Util.Helpers
{
    using static ArrayExtensions;
    
    public partial class FuncTry
    {
        public static T Run<T>(Func<T> action, int retries, int delayMs, Type acceptedException) 
            => Run<T>(action, retries, delayMs, acceptedException.OneItemArray());
        
        public static void Run(Action action, int retries, int delayMs, Type acceptedException) 
            => Run(action, retries, delayMs, acceptedException.OneItemArray());

        public static void Run(Action action, int retries, int delayMs, params Type[] acceptedExceptions)
        {
            Run<object?>(() =>
            {
                action();
                return null;
            }, retries, delayMs, acceptedExceptions);
        }

        /// <summary>
        /// Synchronous twin of RunAsync: the same retry rule, with Thread.Sleep between tries.
        /// </summary>
        public static T Run<T>(Func<T> action, int retries, int delayMs, params Type[] acceptedExceptions)
        {
            Exception exception;

            // Try i runs the call. A thrown exception leads to another try only if its type is, or
            // derives from, an accepted type and i is below retries. So retries = 2 allows three
            // tries, and an empty acceptedExceptions allows one. The last exception is rethrown.
            for (var i = 0; ; i++)
                try
                {
                    return action();
                }
                catch (Exception e)
                {
                    exception = e;

                    var isAffirming = acceptedExceptions.Any(acceptedException => acceptedException.IsAssignableFrom(e.GetType()));
                    if (!isAffirming || retries <= i)
                        break;

                    Thread.Sleep(delayMs);
                }

            throw exception;
        }
          
        public static async Task<T> RunAsync<T>(Func<Task<T>> action, int retries, int delayMs, Type acceptedException) 
            => await RunAsync<T>(action, retries, delayMs, acceptedException.OneItemArray());

        public static async Task<T> RunAsync<T>(Func<Task<T>> action, int retries, int delayMs, params Type[] acceptedExceptions)
        {
            Exception exception;

            for (var i = 0; ; i++)
                try
                {
                    // The await stays inside the try, so faults in the returned task are caught
                    // and retried, not only synchronous throws.
                    return await action();
                }
                catch (Exception e)
                {
                    exception = e;

                    var isAffirming = acceptedExceptions.Any(acceptedException => acceptedException.IsAssignableFrom(e.GetType()));
                    if (!isAffirming || retries <= i) 
                        break;

                    // Task.Delay waits without blocking the thread, unlike Thread.Sleep in Run.
                    await Task.Delay(delayMs);
                }

            throw exception;
        }
        
        public static async Task RunAsync(Func<Task> action, int retries, int delayMs, Type acceptedException) 
            => await RunAsync(action, retries, delayMs, acceptedException.OneItemArray());

        public static async Task RunAsync(Func<Task> action, int retries, int delayMs, params Type[] acceptedExceptions)
        {
            await RunAsync<object?>(async () =>
            {
                await action();
                return null;
            }, retries, delayMs, acceptedExceptions);
        }
    }
}
