/*
 * Keeps one process per name and user. The process that creates the named mutex listens on a pipe
 * of the same name from a background thread. A later process writes its command-line arguments
 * into that pipe, one per line, then drops its mutex handle. Each received list reaches
 * SignalExternalCommandLineArgs on the UI dispatcher. Cleanup, run at exit, disposes the pipe to
 * end the listener and releases the mutex.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Windows;

namespace Microsoft.Shell
{
    /// <summary>
    /// Lets one process of an application run per user. The first process to hold the key runs;
    /// a later one hands its command line to the first through
    /// ISingleInstanceApp.SignalExternalCommandLineArgs and is told to exit.
    /// </summary>
    public static class SingleInstance<TApplication> where TApplication : Application, ISingleInstanceApp
    {
        private static Mutex singleInstanceMutex;
        private static NamedPipeServerStream pipeServer;

        public static bool InitializeAsFirstInstance(string uniqueName)
        {
            string applicationIdentifier = uniqueName + Environment.UserName;
            bool firstInstance;
            // With initiallyOwned true, the creating thread owns the mutex, and ReleaseMutex must
            // run on the owning thread. So Cleanup must be called on this same thread.
            singleInstanceMutex = new Mutex(true, applicationIdentifier, out firstInstance);
            if (firstInstance)
            {
                new Thread(() => ListenForArguments(applicationIdentifier)) { IsBackground = true }.Start();
            }
            else
            {
                // GetCommandLineArgs puts the program path first, so that path is the first line
                // the listener receives.
                SignalFirstInstance(applicationIdentifier, Environment.GetCommandLineArgs());
                singleInstanceMutex.Dispose();
                singleInstanceMutex = null;
            }
            return firstInstance;
        }

        public static void Cleanup()
        {
            if (pipeServer != null)
            {
                pipeServer.Dispose();
                pipeServer = null;
            }
            if (singleInstanceMutex != null)
            {
                singleInstanceMutex.ReleaseMutex();
                singleInstanceMutex.Dispose();
                singleInstanceMutex = null;
            }
        }

        private static void SignalFirstInstance(string pipeName, IList<string> args)
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
                {
                    // Waits at most 1000 ms for the listener. A timeout throws and is swallowed
                    // below, so a later process never blocks its own startup here.
                    client.Connect(1000);
                    using (var writer = new StreamWriter(client))
                    {
                        foreach (var arg in args)
                            writer.WriteLine(arg);
                    }
                }
            }
            catch (Exception)
            {
                // The first instance is closing or not listening: nothing to hand the arguments to.
            }
        }

        private static void ListenForArguments(string pipeName)
        {
            try
            {
                while (true)
                {
                    // A pipe server serves one client, so each pass makes a new one. Keeping it in
                    // pipeServer lets Cleanup dispose it while WaitForConnection blocks.
                    var server = pipeServer = new NamedPipeServerStream(pipeName, PipeDirection.In);
                    server.WaitForConnection();
                    var args = new List<string>();
                    using (var reader = new StreamReader(server))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                            args.Add(line);
                    }
                    // During shutdown Application.Current can be null, and then the arguments are
                    // dropped. BeginInvoke queues the call, so this loop goes back to waiting at
                    // once.
                    var application = Application.Current;
                    if (application != null)
                        application.Dispatcher.BeginInvoke(new Action(() => ((TApplication)application).SignalExternalCommandLineArgs(args)));
                }
            }
            catch (Exception)
            {
                // Cleanup disposed the pipe.
            }
        }
    }
}
