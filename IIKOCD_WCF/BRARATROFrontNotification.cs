using System;
using System.ServiceModel;
using BRARATRO_Plugin.DataContract;
using BRARATRO_Plugin;

namespace IIKOCD_WCF
{
    /// <summary>
    /// Where the till plug-in hosts IIIKOFrontNotification and the display connects to it.
    /// </summary>
    public static class FrontNotificationEndpoint
    {
        public const string Address = "net.tcp://localhost:8524/FrontNotification";
    }

    /// <summary>
    /// A session is required so the callback channel from RegisterForOrderNotification stays bound
    /// to one display; without a session the front could not push OrderUpdated, ChangeSumUpdated or
    /// ProductInformationCallback back to it.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IIIKOFrontCallback))]
    public interface IIIKOFrontNotification
    {
        /// <summary>
        /// Используется для регистрации Callback функции. pMACAddress - это идентификационный номер. 
        /// Например
        /// 00-80-CA-28-99-3F-0D-B1 - MAC адрес
        /// DOM-34-43-E3-B3 - Serial СОМ порта
        /// </summary>
        /// <param name="pMACAddress"></param>
        [OperationContract()]
        void RegisterForOrderNotification(String pMACAddress);
        /// <summary>
        /// Запрос на информацию с фронта, если он уже был зарегистрирован и потерял соединение
        /// </summary>
        /// <param name="pMACAddress"></param>
        [OperationContract()]
        void GetOrderInformation(String pMACAddress);
    }

    [ServiceContract]
    public interface IIIKOFrontCallback
    {
        /// <summary>
        /// Обновление заказа
        /// </summary>
        /// <param name="pMACAddress"></param>
        [OperationContract(IsOneWay = true)]
        void OrderUpdated(Order pMACAddress);

        /// <summary>
        /// One-way, so the front sends the change amount without waiting for a reply and a slow
        /// display does not block it.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ChangeSumUpdated(Decimal pChangedSum);

        /// <summary>
        /// Carries product information as a whole Order, the same type OrderUpdated sends.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ProductInformationCallback(Order pOrder);
    }
}
