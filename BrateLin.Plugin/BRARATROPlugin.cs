/*
 * Optionally starts the external customer display program when the plugin is constructed. It reads
 * the program's folder from the 32-bit registry view under HKLM and starts the executable only if
 * no process with that name is already running. It then creates one shared OrderNotification and
 * subscribes it to four front notification streams. Finally it opens a net.tcp WCF host around a
 * front service built on that object. Dispose undoes these steps. Any constructor exception is
 * logged, not rethrown, so the plugin stays loaded with whatever parts succeeded.
 */
using BrateLin.Plugin.Initializers;
using BrateLin.Plugin.NotificationService;
using BrateLin.Plugin.Properties;
using Microsoft.Win32;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using System;
using BrateLin.Plugin.WCFImplementation;
using System.ServiceModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace BrateLin.Plugin
{
    /// <summary>
    /// Главный класс плагина.
    /// </summary>
    [PluginLicenseModuleId(21009501)]
    public sealed class BRARATROPlugin : IFrontPlugin
    {
        #region The Member Variables
        /// <summary>
        /// Subkey opened under HKLM in the 32-bit view; its "Path" value names the folder that
        /// holds the display program.
        /// </summary>
        private const string REGISTRY_KEY_ROOT = @"Software\braratro\Integration\CustomerDisplayScreen\Front";
        /// <summary>
        /// Used both to look for a running process and, with ".exe" appended, as the file to start
        /// in the registry folder.
        /// </summary>
        private const string PROCESS_NAME = "EvdeLor.Front";
        /// <summary>
        /// Static, so it is shared by all instances of the class; the constructor assigns it before
        /// StartHost hands it to the front service.
        /// </summary>
        private static OrderNotification oOrderNotification = null;
        private BRARATROFrontServiceImplementation frontNotificationService = null;
        private ServiceHost serviceHost = null;

        /// <summary>
        /// Holds the handles from the four Subscribe calls; Dispose disposes each one to end the
        /// notifications.
        /// </summary>
        private readonly List<IDisposable> subscriptions = new List<IDisposable>();
        #endregion


        #region The Default Constructor
        public BRARATROPlugin()
        {
            try
            {
                PluginContext.Log.Info("Init");
                #region The First Launch The Customer Display Screen Service

                // Inner try: a failure to find or start the display program is only logged, and
                // the subscriptions and host below are still set up.
                try
                {
                    PluginContext.Log.Info("BRARATRO Customer Display Screen Front - Trying to launch");
                    if (Settings.Default.OpenCustomerDisplayScreen)
                    {
                        string evdeLorScreenProgramLocation = "";
                        // RegistryView.Registry32 reads the 32-bit view, so on 64-bit Windows the
                        // key is looked up where 32-bit programs write it.
                        using (RegistryKey root32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                            RegistryView.Registry32))
                        {
                            using (RegistryKey key = root32.OpenSubKey(REGISTRY_KEY_ROOT))
                            {
                                // A missing key or missing value yields null through the
                                // null-conditional chain; the check below treats null and empty
                                // alike as not installed.
                                evdeLorScreenProgramLocation = key?.GetValue("Path", null)?.ToString();
                            }
                        }

                        if (string.IsNullOrEmpty(evdeLorScreenProgramLocation))
                        {
                            PluginContext.Log.Warn("BRARATRO Customer Display Screen Front - Not Installed");
                        }
                        else
                        {
                            PluginContext.Log.InfoFormat("BRARATRO Customer Display Screen Front - Location: {0}",
                                evdeLorScreenProgramLocation);

                            // For example, one running copy gives Length 1, so nothing is started
                            // and only the count is logged.
                            var processes = Process.GetProcessesByName(PROCESS_NAME);
                            if (processes.Length == 0)
                                Process.Start(Path.Combine(evdeLorScreenProgramLocation,
                                    PROCESS_NAME + ".exe"));
                            else
                                PluginContext.Log.InfoFormat("There are {0} processes", processes.Length);

                            PluginContext.Log.Info("BRARATRO Customer Display Screen Front - Started");
                        }
                    }
                }
                catch (Exception ex)
                {
                    PluginContext.Log.Error("Couldn't open BRARATRO Customer Display Screen Front", ex);
                }

                #endregion

                PluginContext.Log.Info("Started Thread");
                // This one object receives all four streams and is also the host handed to the
                // service, so the orders it sees reach the displays.
                oOrderNotification = new OrderNotification();

                
                subscriptions.Add(PluginContext.Notifications.OrderChanged.Subscribe(oOrderNotification));
                subscriptions.Add(PluginContext.Notifications.DeliveryOrderChanged.Subscribe(oOrderNotification));
                subscriptions.Add(PluginContext.Notifications.ChangeSumChanged.Subscribe(oOrderNotification));
                subscriptions.Add(PluginContext.Notifications.ScreenChanged.Subscribe(oOrderNotification));

                PluginContext.Log.Info("subscriptions");

                // Must follow the assignment above, because the service subscribes to the
                // notification object's events in its constructor; if opening fails, the outer
                // catch logs it and the subscriptions stay active.
                StartHost();
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.ToString());
            }
        }
        #endregion

        #region The Internal Members

        /// <summary>
        /// Создаёт сервис уведомлений фронта и открывает его по адресу, к которому подключается дисплей.
        /// </summary>
        private void StartHost()
        {
            frontNotificationService =
                new BRARATROFrontServiceImplementation(oOrderNotification);
            serviceHost = new ServiceHost(frontNotificationService);
            // The binding uses no security; clients connect at the shared endpoint address.
            serviceHost.AddServiceEndpoint(typeof(IIKOCD_WCF.IIIKOFrontNotification),
                new NetTcpBinding(SecurityMode.None), IIKOCD_WCF.FrontNotificationEndpoint.Address);
            serviceHost.Open();
        }

        /// <summary>
        /// Освобождает ресурсы.
        /// </summary>
        public void Dispose()
        {
            subscriptions.ForEach(subscription => subscription.Dispose());
            oOrderNotification?.Dispose();
            // A faulted host is aborted rather than closed. If the constructor failed before
            // StartHost, serviceHost is null and both branches do nothing.
            if (serviceHost?.State == CommunicationState.Faulted)
                serviceHost.Abort();
            else
                serviceHost?.Close();
        }

        #endregion
    }
}
