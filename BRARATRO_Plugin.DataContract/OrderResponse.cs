/*
 * Reports the outcome of an order call: a numeric response code from the constants below, an error
 * message, the order id and number, and the confirmed order.
 */
using System.Runtime.Serialization;

namespace BRARATRO_Plugin.DataContract
{
    [DataContract]
    public class OrderResponse
    {
        //Response codes
        public const int OrderError = 100;
        /// <summary>
        /// Codes run from 100 for an error to 105. Constants are not data members, so clients
        /// receive only the bare number and must know the same values.
        /// </summary>
        public const int OrderPlacedSuccessfull = 101;
        public const int NewItemsAddedSuccessfully = 102;
        public const int OrderPrintedSuccessfully = 103;
        public const int DiscountAppliedSuccessfully = 104;
        public const int CheckOutSuccessfully = 105;

        private int miresponsecode;
        private string mserrorMessage;
        /// <summary>
        /// Only the order id starts as an empty string. ErrorMessage and ConfirmOrder stay null,
        /// and the code and number stay zero, which matches none of the codes until they are set.
        /// </summary>
        private string msorderid = "";
        private int miorderno;
        private Order moconfirmorder;
        [DataMember]
        public string OrderId
        {
            get { return msorderid; }
            set { msorderid = value; }
        }
        [DataMember]
        public Order ConfirmOrder
        {
            get { return moconfirmorder; }
            set { moconfirmorder = value; }
        }
        [DataMember]
        public int ResponseCode
        {
            get { return miresponsecode; }
            set { miresponsecode = value; }
        }
        [DataMember]
        public string ErrorMessage
        {
            get { return mserrorMessage; }
            set { mserrorMessage = value; }
        }
        [DataMember]
        public int OrderNumber
        {
            get { return miorderno; }
            set { miorderno = value; }
        }
    }
}
