/*
 * Host contract that raises events carrying an order or a decimal sum, and returns an order for a
 * given MAC address string.
 */
using System;
using System.ServiceModel;
using BRARATRO_Plugin.DataContract;


namespace BrateLin.Plugin.NotificationService
{
    public interface IPluginHost
    {

        event EventHandler<EventArgs<Order>> ProductAdded;

        event EventHandler<EventArgs<decimal>> ChangeSumUpdated;
        Order GetCurrentOrder(string pMACAddress);
    }
}
