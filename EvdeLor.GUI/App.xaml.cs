/*
 * Starts the back-office WPF app as a single instance keyed by Unique. Only the first process to
 * take the key builds, runs and then cleans up the App, and later launches just log and exit.
 * Exceptions that reach the UI dispatcher are logged, their message is shown in a modal error
 * window, and they are marked handled so the app keeps running.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using EvdeLor.GUI.Forms;
using EvdeLor.BAL.Managers;

using CommonUtility.Logging;

namespace EvdeLor.GUI
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application, Microsoft.Shell.ISingleInstanceApp
    {
        private const string Unique = "EvdeLorBackOffice";
        private static readonly ILog Log = RestoLogManager.GetLogger<App>();

        // Entry point of the application.
        [STAThread]
        public static void Main()
        {
            Log.Info( "Starting application...");
            if (Microsoft.Shell.SingleInstance<App>.InitializeAsFirstInstance(Unique))
            {
                var application = new App();

                application.InitializeComponent();

                // The exit code is logged in hex and in decimal, so 1 gives "0x1 (1)".
                application.Exit += (sender, args) => Log.Info("Application shutdown. Exit code: 0x{0:x} ({0})", args.ApplicationExitCode);
                // Attached before Run, so everything Run dispatches is covered.
                application.DispatcherUnhandledException += App_DispatcherUnhandledException;
                Log.Info("Application {0} started.", Process.GetCurrentProcess().ProcessName);

                Trace.TraceInformation("Hello World!!!");
                application.Run();

                // Allow single instance code to perform cleanup operations
                Microsoft.Shell.SingleInstance<App>.Cleanup();
            }
            else
            {
                Log.Info( "Application is already running.");
            }
        }

        #region ISingleInstanceApp Members

        /// <summary>
        /// Arguments from a second launch are accepted and ignored.
        /// </summary>
        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            return true;
        }

        #endregion

        #region Private methods
        private static void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Log.Error(e.Exception);
            wErrorWindow errorWindow = new wErrorWindow();
            errorWindow.DataContext = e.Exception.Message;
            errorWindow.ShowDialog();
            // Marking it handled keeps WPF from ending the app once the error window closes.
            e.Handled = true;
        }

        #endregion

    }
}
