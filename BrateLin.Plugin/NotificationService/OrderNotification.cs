using System;
using System.Threading;
using BrateLin.Plugin.Initializers;
using BrateLin.Plugin.Properties;
using BrateLin.Plugin.WCFImplementation;
using Resto.Front.Api;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Screens;

namespace BrateLin.Plugin.NotificationService
{
    /// <summary>
    /// Event args that carry a single typed value.
    /// </summary>
    public class EventArgs<T> : System.EventArgs
    {
        public EventArgs(T t)
        {
            Data = t;
        }
        public T Data { get; private set; }
    }

    /// <summary>
    ///  Следит за измениями в заказе, в текущем экране
    /// уведомляет о них кастомерскую часть BRARATRO
    /// </summary>
    public class OrderNotification : IObserver<EntityChangedEventArgs<IOrder>>, IPluginHost,
        IObserver<decimal>, 
        IObserver<IScreen>, 
        IObserver<EntityChangedEventArgs<IDeliveryOrder>>, IDisposable
    {
        private int order_num = 0;
        /*
         * Для оптимизации посылок только измененных заказов используем зДачень суммы заказа - result_sum
         * Нельзя использовать только зДачень суммы до скидки так как она не меняется когда добавляется,
         * например, скидка в 10 копеек
         */
        private decimal result_sum = 0;

        //Для обработки текущего braratroOrder, используем чтоб знать какой заказ мы сейчас показываем
        //на экране для важных операйий
        private IOrder currentBraratroOrder;

        /// <summary>
        /// The timer fires at once and then every 3 seconds. It resends the shown order whenever
        /// its ResultSum differs from the last recorded sum.
        /// </summary>
        private readonly System.Threading.Timer processTimer;

        #region IObserver

        public OrderNotification()
        {
            processTimer = new System.Threading.Timer(
                Timer_Elapsed, null, TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(3));
        }
        private void Timer_Elapsed(object state)
        {
            try
            {
                // There is nothing to poll until a screen with an order has been shown.
                if (currentBraratroOrder is null) return;

                // Only a change in the final sum triggers a resend. For example, going from 500.00
                // to 499.90 after a 0.10 discount sends the order again, while edits that leave
                // the sum equal do not.
                if(result_sum != currentBraratroOrder.ResultSum)
                {
                    // The sum is stored before sending, so a failed send here is not retried until
                    // the sum changes again.
                    result_sum = currentBraratroOrder.ResultSum;

                    BRARATRO_Plugin.DataContract.Order orderDC =
                        InitDataContractObjects.GetDataContractOrderFromIOrder(currentBraratroOrder);

                    OnProductAdded(orderDC);
                }

            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.ToString());                
            }
        }
        /// <summary>
        /// Stops the timer when the plug-in is disposed.
        /// </summary>
        public void Dispose()
        {
            processTimer.Dispose();
        }
        public void OnCompleted()
        {
            PluginContext.Log.Info("Order notification completed");
        }

        public void OnError(Exception error)
        {
            PluginContext.Log.Error(error.ToString());            
        }

        public void OnNext(EntityChangedEventArgs<IOrder> value)
        {
            ProcessOrder(value.Entity);
        }

        /// <summary>
        /// Sends the whole order to the display endpoint and, through ProductAdded, to the displays
        /// registered with the front service. A null order is ignored.
        /// </summary>
        private void OnProductAdded(BRARATRO_Plugin.DataContract.Order order)
        {
            if (order != null)
            {
                PluginContext.Log.Info("Sending info!");
                ProductAdded?.Invoke(this, new EventArgs<BRARATRO_Plugin.DataContract.Order>(order));
                try
                {
                    using (var client = new IIKOCD_WCF.OrderWcf.BRARATROFrontCallbackClient(new System.ServiceModel.BasicHttpBinding(),
                        new System.ServiceModel.EndpointAddress("http://localhost:8523/order")))
                    {
                        client.OrderUpdated(order);
                        // On this path the sum is recorded only after OrderUpdated returns without
                        // an exception.
                        result_sum = order.ResultSum;
                    }
                }
                catch (Exception ex)
                {
                    PluginContext.Log.Error(ex.ToString());
                }
            }
        }

        public event EventHandler<EventArgs<BRARATRO_Plugin.DataContract.Order>> ProductAdded;
        #endregion

        #region IPluginHost
        //IPluginHost
        public BRARATRO_Plugin.DataContract.Order GetCurrentOrder(string pMACAddress)
        {
            // The argument is passed straight to InitDataContractObjects.GetCurrentOrder.
            return InitDataContractObjects.GetCurrentOrder(pMACAddress);
        }
        #endregion

        #region IObserver<decimal>

        public void OnNext(decimal value)
        {
            OnChangeSumUpdate(value);
        }

        /// <summary>
        /// The change due is sent as it is, also through ChangeSumUpdated to the registered
        /// displays, and any error is logged rather than thrown.
        /// </summary>
        private void OnChangeSumUpdate(decimal value)
        {
            ChangeSumUpdated?.Invoke(this, new EventArgs<decimal>(value));
            try
            {
                using (var client = new IIKOCD_WCF.OrderWcf.BRARATROFrontCallbackClient(new System.ServiceModel.BasicHttpBinding(),
                    new System.ServiceModel.EndpointAddress("http://localhost:8523/order")))
                {
                    client.ChangeSumUpdated(value);
                }
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.ToString());
            }
        }

        public event EventHandler<EventArgs<decimal>> ChangeSumUpdated;
        #endregion

        #region IObserver<IScreen>

        /// <summary>
        /// Обрабатывает смену экрана: запоминает заказ текущего экрана
        /// и отправляет его на экран покупателя.
        /// </summary>
        /// <param name="value"></param>
        public void OnNext(IScreen value)
        {
            PluginContext.Log.Info("OnNext ISCreen");

            var screenWithOrder = value as IScreenWithOrder;
            if (screenWithOrder != null)
            {
                PluginContext.Log.InfoFormat("Screen with order " + screenWithOrder.Order.Number);
            }

            // Any screen without an order clears the current order, which also stops the timer
            // from resending.
            currentBraratroOrder = value is IScreenWithOrder sc ? sc.Order : null;

            if (value is IOrderEditScreen editScreen)
            {
                PluginContext.Log.InfoFormat("Screen with edit order " + editScreen.Order.Number);
                // The edit screen's order is used only when the screen gave no order.
                if (currentBraratroOrder is null)
                    currentBraratroOrder = editScreen.Order;

            }

            // The order of the screen just shown is sent to the display.
            ProcessOrder(currentBraratroOrder);
        }
        #endregion

        private void ProcessOrder(IOrder value){
            // Orders other than the one currently on screen are not sent.
            if ((value != null || currentBraratroOrder != null) && !value.Equals(currentBraratroOrder)) return;

            BRARATRO_Plugin.DataContract.Order orderDC =
                    InitDataContractObjects.GetDataContractOrderFromIOrder(value);

            OnProductAdded(orderDC);
        }

        public void OnNext(EntityChangedEventArgs<IDeliveryOrder> value)
        {
            PluginContext.Log.Info("Delivery order " + value.Entity.Number);
            // Delivery orders go through the same check in ProcessOrder, so only the one on screen
            // is sent.
            ProcessOrder(value.Entity);
        }
    }
}
