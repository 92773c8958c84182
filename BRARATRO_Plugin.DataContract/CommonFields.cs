using System.Runtime.Serialization;

namespace BRARATRO_Plugin.DataContract
{
    /// <summary>
    /// This holds some common fields including the waiter code and the device address.
    /// </summary>
    [DataContract]
    public abstract class CommonFields
    {
        /// <summary>
        /// The data contract serializer does not run this constructor when reading, so a received
        /// message that omits a field leaves it null.
        /// </summary>
        private string msWaiterCode;
        private string msMACAddress;
        /// <summary>
        /// Both fields start empty rather than null, so a derived type built in code always sends
        /// empty strings until set.
        /// </summary>
        public CommonFields()
        {
            msWaiterCode = "";
            msMACAddress = "";
        }

        /// <summary>
        /// It is an Identifier indicates which waiter currently using the particular action of this service.
        /// </summary>
        [DataMember]
        public string WaiterCode
        {
            get { return msWaiterCode; }
            set { msWaiterCode = value; }
        }
        /// <summary>
        /// To identify the device that is using the service
        /// </summary>
        [DataMember]
        public string MACAddress
        {
            get { return msMACAddress; }
            set { msMACAddress = value; }
        }
    }
}
