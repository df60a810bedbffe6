using System.IO.Pipes;
using System.Threading;

namespace Sofa.Util.AppLifecyle
{
    public class SingleInstance
    {
        private readonly string appName;
        private readonly Mutex mutex;

        /// <summary>
        /// Check if this instance is the first.
        /// </summary>
        public bool IsFirstInstance { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appName">Name of the app.</param>
        public SingleInstance(string appName)
        {
            this.appName = appName;
            // The mutex name is system-wide, and this instance owns it from the start, so every
            // later instance sees false.
            mutex = new Mutex(true, appName, out bool isFirstInstance);
            IsFirstInstance = isFirstInstance;
        }

        /// <summary>
        /// Send app arguments to the first instance.
        /// </summary>
        public void SendArguments(string[] args)
        {
            try
            {
                using (NamedPipeClientStream client = new NamedPipeClientStream(
                    ".", appName + "Pipe", PipeDirection.Out))
                {
                    // Waits at most 50 ms for the server, then any failure is swallowed and the
                    // arguments are lost.
                    client.Connect(50);
                    using (var writer = new System.IO.StreamWriter(client)
                        { AutoFlush = true })
                    {
                        // An argument that contains a newline arrives at the server as several
                        // arguments.
                        foreach (string arg in args) writer.WriteLine(arg);
                    }
                }
            }
            catch { }   // Ignore exceptions.
        }
    }
}
