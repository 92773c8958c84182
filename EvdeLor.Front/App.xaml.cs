/*
 * Runs the customer display as a single WPF instance, logging when it starts, closes or fails.
 * Main registers the process under the Unique key and only builds and runs App if no other copy
 * holds that key. OnStartup applies the configured culture before the window starts and routes
 * unhandled UI exceptions to a log-and-shutdown handler. StartWcfHost publishes a given callback
 * object on a fixed localhost HTTP address and keeps it in the static host field. Restart closes
 * and relaunches the program on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using System.Windows;
using CommonUtility.Logging;
using Microsoft.Shell;
using Vlc.DotNet.Core;
using EvdeLor.Front.ViewModel.Screen;
using BRARATRO_Plugin.DataContract;
using System.Timers;

namespace EvdeLor.Front
{
    /// <summary>
    /// Implements the front callback contract with empty bodies, so every order, change-sum or
    /// product call it receives has no effect.
    /// </summary>
    public class Test : IIKOCD_WCF.IIIKOFrontCallback
    {
        public void OrderUpdated(Order pOrder)
        {
            
        }

        public void ChangeSumUpdated(decimal pChangedSum)
        {
            
        }

        public void ProductInformationCallback(Order pOrder)
        {
           
        }
    }
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application, ISingleInstanceApp
    {
        static readonly ILog Log = RestoLogManager.GetLogger<App>();
        /// <summary>
        /// Shared by every StartWcfHost call; each call replaces it and then returns it.
        /// </summary>
        static ServiceHost host;
        [STAThread]
        public static void Main()
        {
            Log.Info("*** Starting application: braratro Customer Display Screen (Front) ***");
            try
            {
                // A second launch gets false here and only logs a warning, leaving the first
                // instance running.
                if (SingleInstance<App>.InitializeAsFirstInstance(Unique))
                {
                    var application = new App();
                    application.InitializeComponent();
                    // Run blocks until the application shuts down, so the cleanup and log below
                    // run only after the window has closed.
                    application.Run();
                    // Allow single instance code to perform cleanup operations
                    SingleInstance<App>.Cleanup();
                    Log.Info("*** App instance closed. *** ");
                }
                else
                {
                    Log.Warn("Found already running application instance.");
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // Releases the single-instance registration on failure too, so a later launch is
                // not turned away as a second instance.
                SingleInstance<App>.Cleanup();
            }
        }

        /// <summary>
        /// Hosts the display's view model where the till plug-in posts order and change-sum
        /// updates (IIIKOFrontCallback over BasicHttpBinding).
        /// </summary>
        internal static ServiceHost StartWcfHost(IIKOCD_WCF.IIIKOFrontCallback pService)
        {
            try
            {
                // The HTTP GET metadata below is served from this same base address.
                var baseAddress = new Uri("http://localhost:8523/order");
                host = new ServiceHost(pService, baseAddress);
                // An empty relative address places the endpoint at the base address itself.
                host.AddServiceEndpoint(typeof(IIKOCD_WCF.IIIKOFrontCallback), new BasicHttpBinding(), "");
                ServiceMetadataBehavior mdb = new ServiceMetadataBehavior();
                mdb.HttpGetEnabled = true;
                mdb.MetadataExporter.PolicyVersion = PolicyVersion.Policy15;
                host.Description.Behaviors.Add(mdb);
                host.Open();
            }
            catch (Exception ex)
            {
                // The exception is only logged, so the caller receives whatever host was assigned,
                // which may be unopened.
                Log.Error(ex.ToString());
            }
            return host;
        }

        public static void Restart()
        {
            // Invoke runs the block synchronously on the UI thread, whichever thread calls
            // Restart.
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    Application.Current.Shutdown();
                    // Should always be called in main thread dispatcher. If called in wcf thread UnhandledException event will occur. 
                    SingleInstance<App>.Cleanup();
                    // Runs after Cleanup so the relaunched process can register as the first
                    // instance.
                    System.Windows.Forms.Application.Restart();
                }
                catch (Exception ex)
                {
                    Log.Error(ex.ToString());
                }
            });
        }

        const string Unique = "EvdeLorFront";

        /// <summary>
        /// Arguments from a later launch are accepted and ignored.
        /// </summary>
        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            return true;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {

                // The first read of Instance loads the configuration file; an unknown culture name
                // throws and is caught below.
                var culture = CultureInfo.GetCultureInfo(FrontConfiguration.Instance.Language);

                Thread.CurrentThread.CurrentUICulture = culture;
                Thread.CurrentThread.CurrentCulture = culture;
            }
            catch (Exception ex)
            {
                // The thread keeps its previous culture in this case.
                Log.Error("Failed to change application language to '{0}'. Continue with current...", ex, FrontConfiguration.Instance.Language);
            }

            Log.Info("Application will start in {0} Language ", Thread.CurrentThread.CurrentUICulture.EnglishName);

            base.OnStartup(e);
            DispatcherUnhandledException += App_DispatcherUnhandledException;
        }

        protected override void OnExit(ExitEventArgs e)
        {
            Log.Info("Shutting down application. Exit code: {0}", e.ApplicationExitCode);

            base.OnExit(e);
        }

        void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            Log.Error(e.Exception);

            // Marking the exception handled stops the process from crashing, so the app closes
            // through the normal shutdown path.
            Application.Current.Shutdown();
            e.Handled = true;
        }
    }
}
