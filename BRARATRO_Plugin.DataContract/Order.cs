/*
 * Defines the full order exchanged with clients: its id, number, table, waiter, status, totals,
 * payment, guests with their items, open and close times, and currency and rounding settings.
 * OrderItem describes one ordered line under a guest. Order inherits the waiter code and device
 * address from CommonFields, so those fields travel with every order. The times are kept as
 * DateTime, but only their string forms are data members, so clients receive text produced by
 * DateTime.ToString. The guest list and the table start null, so an order built by the constructor
 * has neither until they are filled in.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
namespace BRARATRO_Plugin.DataContract
{
    /// <summary>
    /// Order wcf entity, in each wcf call you are going to get complete order info!
    /// </summary>
    [DataContract]
    public class Order : CommonFields
    {
        /// <summary>
        /// Progress is first and so the default Status of a new order. Members are serialized by
        /// name.
        /// </summary>
        public enum EOrderStatus
        {
            Progress,
            Closed,
            PreBill,
            Deleted
        }

        /// <summary>
        /// Sums and payment are decimals that start at zero. Nothing here derives FullSum,
        /// ResultSum, TaxSum or DiscountSum from the items, so the sender has to fill them in
        /// consistently.
        /// </summary>
        private decimal mfullsum;
        private decimal mresultsum;
        private decimal mprocessedpayment;
        private List<Guest> mlguests;
        private DateTime mdopentime;
        private DateTime mdclosetime;
        private bool mbisbillsplit;
        public Order()
        {
            mlguests = null;
            Table = null;
            // new DateTime() is DateTime.MinValue, so an unset open or close time still produces a
            // non-empty string in StringOpenTime and StringCloseTime.
            mdopentime = new DateTime();
            mdclosetime = new DateTime();
        }

        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public int Number { get; set; }
        [DataMember]
        public Table Table { get; set; }
        [DataMember]
        public string WaiterId { get; set; }
        [DataMember]
        public EOrderStatus Status { get; set; }
        [DataMember]
        public decimal FullSum
        {
            get { return mfullsum; }
            set { mfullsum = value; }
        }
        [DataMember]
        public decimal ResultSum
        {
            get { return mresultsum; }
            set { mresultsum = value; }
        }
        [DataMember]
        public decimal ProcessedPayment
        {
            get { return mprocessedpayment; }
            set { mprocessedpayment = value; }
        }
        [DataMember]
        public bool IsBillSplit
        {
            get { return mbisbillsplit; }
            set { mbisbillsplit = value; }
        }

        [DataMember]
        public List<Guest> Guests
        {
            get { return mlguests; }
            set { mlguests = value; }
        }
        /// <summary>
        /// OpenTime carries no DataMember attribute and reaches clients only through
        /// StringOpenTime.
        /// </summary>
        public DateTime OpenTime
        {
            get { return mdopentime; }
            set { mdopentime = value; }
        }
        [DataMember]
        public string StringOpenTime
        {
            get { return mdopentime.ToString(); }
            // The setter discards its value, so a received StringOpenTime never changes OpenTime.
            // The text uses the current thread culture's default pattern, so its layout depends on
            // that culture.
            set
            {
            }
        }
        public DateTime CloseTime
        {
            get { return mdclosetime; }
            set { mdclosetime = value; }
        }

        [DataMember]
        public string StringCloseTime
        {
            get { return mdclosetime.ToString(); }
            // As with StringOpenTime, an assigned value is dropped and the text always follows
            // CloseTime.
            set
            {
            }
        }
        /// <summary>
        /// Despite the name, this is a whole NumberFormatInfo, which carries the currency symbol
        /// along with separators and decimal digit settings.
        /// </summary>
        [DataMember]
        public NumberFormatInfo CurrencySymbol { get; set; }
        [DataMember]
        public decimal MinimumDenomination { get; set; }
        [DataMember]
        public bool ShowFractionalPart { get; set; }
        [DataMember]
        public decimal TaxSum { get; set; }
        [DataMember]
        public decimal DiscountSum { get; set; }
    }

    /// <summary>
    /// This class will represent a single item, this item will be part of guest
    /// </summary>
    [DataContract]
    public class OrderItem
    {
        public enum ItemStatus
        {
            Normal,
            NotPrinted,
            NotSent,
            Ready,
            Deleted
        }

        private string msid;
        private string msname;
        /// <summary>
        /// Quantity, Cost and Price are decimals left at zero. Nothing here multiplies Price by
        /// Quantity.
        /// </summary>
        private decimal mdquantity;
        private List<ItemModifiers> mlModifiers;
        private ItemStatus mestatus;
        private string mscomment;
        private decimal mdcost;
        private decimal mdprice;
        private string mOrderedItemId;
        /// <summary>
        /// A new order item starts as Normal with null modifiers.
        /// </summary>
        public OrderItem()
        {
            mlModifiers = null;
            mestatus = ItemStatus.Normal;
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
        public decimal Quantity
        {
            get { return mdquantity; }
            set { mdquantity = value; }
        }
        [DataMember]
        public List<ItemModifiers> AppliedModifiers
        {
            get { return mlModifiers; }
            set { mlModifiers = value; }
        }
        [DataMember]
        public ItemStatus Status
        {
            get { return mestatus; }
            set { mestatus = value; }
        }
        [DataMember]
        public string Comment
        {
            get { return mscomment; }
            set { mscomment = value; }
        }
        [DataMember]
        public decimal Cost
        {
            get { return mdcost; }
            set { mdcost = value; }
        }

        [DataMember]
        public string OrderedItemId
        {
            get { return mOrderedItemId; }
            set { mOrderedItemId = value; }
        }
        [DataMember]
        public decimal Price
        {
            get { return mdprice; }
            set { mdprice = value; }
        }
        private bool itemDeleted;
        [DataMember]
        public bool ItemDeleted
        {
            get { return itemDeleted; }
            set { itemDeleted = value; }
        }
    }
}
