/*
 * Describes one guest at an order: an id, a name, a deleted flag, the plain order items and any
 * combos, where each combo pairs a combo item with the items grouped under it. All these members
 * are serialized as data contract members.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRARATRO_Plugin.DataContract
{
    /// <summary>
    /// This will represent the guest.
    /// </summary>
    [DataContract]
    public class Guest
    {
        private string msid;
        private string msname;
        private bool mbisdeleted;
        private List<OrderItem> mlitems;

        public Guest()
        {
            // Items stays null until assigned, so reading code must handle null rather than an
            // empty list. Combos is likewise null by default.
            mlitems = null;
        }

        [DataMember]
        public string Id
        {
            get { return msid; }
            set { msid = value; }
        }
        [DataMember]
        public string Name
        {
            get { return msname; }
            set { msname = value; }
        }
        [DataMember]
        public bool IsDeleted
        {
            get { return mbisdeleted; }
            set { mbisdeleted = value; }
        }
        [DataMember]
        public List<OrderItem> Items
        {
            get { return mlitems; }
            set { mlitems = value; }
        }
        [DataMember]
        public List<Combo> Combos { get; set; }
    }

    [DataContract]
    public class Combo
    {
        [DataMember]
        public List<OrderItem> Items { get; set; }

        [DataMember]
        public OrderItem ComboItem { get; set; }
    }
}
