/*
 * Carries menu data for one item: id, name, price, category, description, full name, activation
 * and restriction flags, a type and an optional list of modifiers. A separate modifier type has
 * its own id, price, quantity, group and deletion flag. Each serialized member takes its property
 * name as its wire name, so renaming a property changes the contract clients see. HaveModifiers is
 * a flag of its own and is not derived from the Modifiers list, so the two can disagree unless the
 * sender sets both.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRARATRO_Plugin.DataContract
{
    /// <summary>
    /// Class to hold single item information. When we request menu, this will contain all items.
    /// </summary>
    [DataContract]
    public class Item
    {
        /// <summary>
        /// Enum members are serialized by name, so renaming one changes what clients receive. Dish
        /// is first and therefore the default value.
        /// </summary>
        public enum ItemType
        {
            Dish,
            Outer,
            Good,
            HALFFINISHEDGOODS,
            Modifier,
            PETROL,
            RATE,
            Service
        }
        private string msItemId;
        private string msname;
        private string msitemname;
        private decimal mditemprice;
        private string mscategoryid;
        private string msitemdescription;
        private string msforeignname;
        private bool mbisactivated;
        private bool mbisrestricted;
        private string msfullname;
        private string msdescriptionforeign;
        /// <summary>
        /// Null after construction, so reading code must allow for a missing list as well as an
        /// empty one.
        /// </summary>
        private List<ItemModifiers> mlmodifiers;
        private ItemType metype;
        private bool mhavemodifiers;
        /// <summary>
        /// CategoryId is assigned twice here; name, flags, type and HaveModifiers keep their
        /// defaults, so Type starts as Dish.
        /// </summary>
        public Item()
        {
            // Text fields start as empty strings, so Id, Name, Description and FullName read as
            // empty rather than null until set, and Price starts at zero.
            msItemId = "";
            msitemname = "";
            mditemprice = 0.0m;
            mscategoryid = "";
            msitemdescription = "";
            msfullname = "";
            mscategoryid = "";
            mlmodifiers = null;
        }

        [DataMember]
        public string Id
        {
            get { return msItemId; }
            set { msItemId = value; }
        }
        [DataMember]
        public string Name
        {
            get { return msitemname; }
            set { msitemname = value; }
        }
        /// <summary>
        /// Price is a decimal, so adding prices keeps exact cents without binary rounding.
        /// </summary>
        [DataMember]
        public decimal Price
        {
            get { return mditemprice; }
            set { mditemprice = value; }
        }
        [DataMember]
        public string CategoryId
        {
            get { return mscategoryid; }
            set { mscategoryid = value; }
        }
        [DataMember]
        public bool IsActivated
        {
            get { return mbisactivated; }
            set { mbisactivated = value; }
        }
        /// <summary>
        /// IsActivated and IsRestricted are both false until set, because the constructor does not
        /// touch them.
        /// </summary>
        [DataMember]
        public bool IsRestricted
        {
            get { return mbisrestricted; }
            set { mbisrestricted = value; }
        }
        [DataMember]
        public string Description
        {
            get { return msitemdescription; }
            set { msitemdescription = value; }
        }
        [DataMember]
        public string FullName
        {
            get { return msfullname; }
            set { msfullname = value; }
        }
        [DataMember]
        public ItemType Type
        {
            get { return metype; }
            set { metype = value; }
        }
        [DataMember]
        public List<ItemModifiers> Modifiers
        {
            get { return mlmodifiers; }
            set { mlmodifiers = value; }
        }
        [DataMember]
        public bool HaveModifiers
        {
            get { return mhavemodifiers; }
            set { mhavemodifiers = value; }
        }

    }
    /// <summary>
    /// This class contains all information about a single item modifiers
    /// </summary>
    public class ItemModifiers
    {
        private string msid;
        private string msname;
        private decimal mdprice;
        private string msdescription;
        private bool mbisactive;
        private decimal mdquantity;
        private string msgroupid;
        /// <summary>
        /// The constructor fills id, name and description with empty strings and price with zero,
        /// but leaves Quantity at 0, GroupId null, and ItemDeleted and HideIfDefaultAmount false.
        /// </summary>
        public ItemModifiers()
        {
            msid = "";
            msname = "";
            mdprice = 0.0m;
            msdescription = "";
            mbisactive = false;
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
        public decimal Price
        {
            get { return mdprice; }
            set { mdprice = value; }
        }
        [DataMember]
        public bool IsActive
        {
            get { return mbisactive; }
            set { mbisactive = value; }
        }
        [DataMember]
        public string Description
        {
            get { return msdescription; }
            set { msdescription = value; }
        }

        /// <summary>
        /// Default quantity of the modifier
        /// </summary>
        [DataMember]
        public decimal Quantity
        {
            get { return mdquantity; }
            set { mdquantity = value; }
        }
        [DataMember]
        public string GroupId
        {
            get { return msgroupid; }
            set { msgroupid = value; }
        }

        /// <summary>
        /// ItemDeleted is independent of IsActive. Setting it does not remove the modifier from any
        /// list.
        /// </summary>
        private bool itemDeleted;
        [DataMember]
        public bool ItemDeleted
        {
            get { return itemDeleted; }
            set { itemDeleted = value; }
        }
        public bool HideIfDefaultAmount { get; set; }
    }
}
