/*
 * Describes one event in an order's life, from creation through cooking, serving and billing to
 * deletion, with its source, the waiter who caused it, an optional message and a timestamp. Enum
 * values travel by member name. A new event defaults to CREATE_ORDER from WAITERPAD, since both
 * are the first members of their enums.
 */
using System.Runtime.Serialization;
namespace BRARATRO_Plugin.DataContract
{
    [DataContract]
    public class NotificationEvent
    {
        public enum ENotificationType
        {
            CREATE_ORDER,
            ORDER_UPDATE,
            SERVICE_REQUEST,
            COOKING_STARTED,
            ITEM_PREPARED,
            SERVING_OVERTIME,
            ITEM_SERVERD,
            BILL_REQUESTED,
            BILL_PAID,
            DELETE_ORDER
        }
        public enum ENotificationFrom
        {
            WAITERPAD,
            EMENU,
            BRARATRO
        }
        private ENotificationType menotificationtype;
        private long minotificationtimestamp;
        private ENotificationFrom menotificationfrom;
        /// <summary>
        /// UpdatedBy and Message are null until set.
        /// </summary>
        private Waiter mupdatedby;
        private string msmessage;

        [DataMember]
        public ENotificationType NotificationType
        {
            get { return menotificationtype; }
            set { menotificationtype = value; }
        }
        /// <summary>
        /// Without a DataMember attribute this value is left out of the serialized contract, so it
        /// lives only on the side that set it. No unit for it is fixed here.
        /// </summary>
        public long NotificationTimestamp
        {
            get { return minotificationtimestamp; }
            set { minotificationtimestamp = value; }
        }
        [DataMember]
        public ENotificationFrom NotificationFrom
        {
            get { return menotificationfrom; }
            set { menotificationfrom = value; }
        }
        /// <summary>
        /// Which waiter initiated this event!
        /// </summary>
        [DataMember]
        public Waiter UpdatedBy
        {
            get { return mupdatedby; }
            set { mupdatedby = value; }
        }

        /// <summary>
        /// Message associated with notification if any!
        /// </summary>
        [DataMember]
        public string Message
        {
            get { return msmessage; }
            set { msmessage = value; }
        }
    }
}
