/*
 * Runs the WCF service that customer display clients call to register by MAC address and to ask
 * for the current order. Its constructor subscribes to the host's ProductAdded and
 * ChangeSumUpdated events. Each event is then sent to every registered callback channel. The
 * callback dictionary is locked for writes and for a snapshot copy, and the displays are called
 * outside the lock. GetOrderInformation answers through a BackgroundWorker: DoWork fetches the
 * order from the host on a pool thread, and RunWorkerCompleted passes it to the caller's callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using BrateLin.Plugin.WCFImplementation;
using BrateLin.Plugin.NotificationService;
using Resto.Front.Api;

namespace BrateLin.Plugin.WCFImplementation
{
    /// <summary>
    /// Single mode makes WCF use the one instance given to ServiceHost, which ServiceHost's
    /// instance constructor requires; all clients share it, hence the locking below.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class BRARATROFrontServiceImplementation : IIKOCD_WCF.IIIKOFrontNotification
    {
        /// <summary>
        /// Keyed by the address string each display sends; the list holds every callback channel
        /// registered under it, in registration order.
        /// </summary>
        private readonly Dictionary<string, List<IIKOCD_WCF.IIIKOFrontCallback>> oDeviceCallbackList;
        private readonly IPluginHost hostApplication;

        public BRARATROFrontServiceImplementation(IPluginHost hostApplication)
        {
            oDeviceCallbackList = new Dictionary<string, List<IIKOCD_WCF.IIIKOFrontCallback>>();
            this.hostApplication = hostApplication;
            // These handlers run on whatever thread raises the events, such as the notification
            // object's timer thread, which is why the callback reads take the lock.
            this.hostApplication.ProductAdded += HostApplicationProductAdded;
            this.hostApplication.ChangeSumUpdated += HostApplicationChangeSumUpdated;
        }

        private void HostApplicationChangeSumUpdated(object sender, EventArgs<decimal> e)
        {
            List<IIKOCD_WCF.IIIKOFrontCallback> callbacks;
            // Copies the callbacks under the lock and calls them outside it, so a slow display
            // does not block registration.
            lock (oDeviceCallbackList) callbacks = oDeviceCallbackList.Values.SelectMany(a => a).ToList();
            // Each registered display is told through its own callback; a closed one (such as one
            // left from before its display reconnected) is skipped.
            foreach (var callback in callbacks)
            {
                // Faulted or aborted channels are ignored without logging, and other errors are
                // logged; either way the loop goes on to the next display.
                try
                {
                    callback.ChangeSumUpdated(e.Data);
                }
                catch (CommunicationObjectFaultedException)
                {
                }
                catch (CommunicationObjectAbortedException)
                {
                }
                catch (Exception ex)
                {
                    PluginContext.Log.Error(ex.ToString());
                }
            }
        }

        private void HostApplicationProductAdded(object sender,
            EventArgs<BRARATRO_Plugin.DataContract.Order> e)
        {
            // A null order is not sent to any display.
            if (e.Data != null)
            {
                List<IIKOCD_WCF.IIIKOFrontCallback> callbacks;
                // Same snapshot-then-call pattern as for the change sum.
                lock (oDeviceCallbackList) callbacks = oDeviceCallbackList.Values.SelectMany(a => a).ToList();
                foreach (var callback in callbacks)
                {
                    try
                    {
                        callback.OrderUpdated(e.Data);
                    }
                    catch (CommunicationObjectFaultedException)
                    {
                    }
                    catch (CommunicationObjectAbortedException)
                    {
                    }
                    catch (Exception ex)
                    {
                        PluginContext.Log.Error(ex.ToString());
                    }
                }
            }

        }

        public void RegisterForOrderNotification(string pMACAddress)
        {
            PluginContext.Log.InfoFormat("Register for order notification for mac {0}", pMACAddress);
            // OperationContext.Current belongs to the thread serving this call, so the channel
            // returned is the calling display's own.
            var callback = OperationContext.Current.GetCallbackChannel<IIKOCD_WCF.IIIKOFrontCallback>();
            if (callback != null)
            {
                PluginContext.Log.Info("Callback is not null");
                // Registering again from the same address adds another callback. Duplicates are
                // not checked. The list is locked, as the host's notifications read it.
                lock (oDeviceCallbackList)
                {
                    if (oDeviceCallbackList.Keys.Contains(pMACAddress))
                    {
                        oDeviceCallbackList[pMACAddress].Add(callback);    
                    }
                    else
                    {
                        oDeviceCallbackList.Add(pMACAddress, new List<IIKOCD_WCF.IIIKOFrontCallback>{callback});
                    }
                }
            }
            else
            {
                PluginContext.Log.Info("Callback is null");
            }
        }
        /// <summary>
        /// The order is not returned from the call; it arrives later through the caller's
        /// ProductInformationCallback, and the call itself returns at once.
        /// </summary>
        public void GetOrderInformation(string pMACAddress)
        {
            if (this.hostApplication == null)
                return;
            var callback = OperationContext.Current.GetCallbackChannel<IIKOCD_WCF.IIIKOFrontCallback>();
            if (callback != null)
            {
                var worker = new System.ComponentModel.BackgroundWorker();
                worker.DoWork += BackgroundWorkerDoWork;
                worker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
                // The channel and address travel in the argument object because the worker thread
                // has no OperationContext of its own.
                worker.RunWorkerAsync(new ArgumentObject {Callback = callback, MACAddress = pMACAddress});
            }
        }

        private void BackgroundWorkerRunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The result is the same ArgumentObject that was passed in, now with Order filled in.
            // A failed lookup (e.Result rethrows it) or a failed callback is logged here: this runs
            // on a pool thread, where an exception would end the host's process.
            try
            {
                var argument = e.Result as ArgumentObject;
                if (argument != null)
                    argument.Callback.ProductInformationCallback(argument.Order);
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Fills Order in place and returns the same object as Result, so the completion handler
        /// receives the channel together with the order.
        /// </summary>
        private void BackgroundWorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            ArgumentObject argument = e.Argument as ArgumentObject;
            if(argument != null)
                argument.Order = this.hostApplication.GetCurrentOrder(argument.MACAddress);
            e.Result = argument;
        }
    }

    /// <summary>
    /// Carries the caller's channel and address into the worker and the found order back out of it.
    /// </summary>
    internal class ArgumentObject
    {
        internal IIKOCD_WCF.IIIKOFrontCallback Callback { get; set; }

        internal string MACAddress { get; set; }

        internal BRARATRO_Plugin.DataContract.Order Order { get; set; }
    }
}
