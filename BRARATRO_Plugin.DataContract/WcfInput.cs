/*
 * Holds request inputs: EditOrder names an order by id together with its guest list, and
 * PrintOrder names only the order id. Both inherit the waiter code and device address from
 * CommonFields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRARATRO_Plugin.DataContract
{
    [DataContract]
    public class EditOrder : CommonFields
    {
        private string msid;
        /// <summary>
        /// Guests is null until set.
        /// </summary>
        private List<Guest> mGuests;

        [DataMember]
        public string Id
        {
            get { return msid; }
            set { msid = value; }
        }
        [DataMember]
        public List<Guest> Guests
        {
            get { return mGuests; }
            set { mGuests = value; }
        }
    }

    [DataContract]
    public class PrintOrder : CommonFields
    {
        private string msid;
        [DataMember]
        public string Id
        {
            get { return msid; }
            set { msid = value; }
        }
    }
}
