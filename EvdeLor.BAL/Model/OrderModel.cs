/*
 * Carries an order's id, table, item lines and amounts, all amounts kept as strings, together with
 * formatting settings: a NumberFormatInfo for currency, a minimum denomination, whether to show
 * fractions and whether the symbol comes first.
 */
using System.Collections.Generic;
using System.Linq;

namespace EvdeLor.BAL.Model
{
    /// <summary>
    /// Model that contains Order Information from BRARATRO
    /// </summary>
    public class OrderModel
    {
        public OrderModel()
        {
            // ItemList starts empty, not null, so items can be added right away.
            ItemList = new List<ItemModel>();
        }

        #region  Public Properties

        public string OrderID { get; set; }
        public string TableNo { get; set; }
        public List<ItemModel> ItemList { get; set; }
        public string SubTotal { get; set; }
        public string ChangeSum { get; set; }
        public string PrePayment { get; set; }
        public string Total { get; set; }
        public string Discount { get; set; }
        public System.Globalization.NumberFormatInfo CurrencySymbol { get; set; }
        public decimal MinimumDenomination { get; set; }
        public bool ShowFractionalPart { get; set; }
        public string OrderStatus { get; set; }
        public bool StartWithCurrencySymbol { get; set; }
        public string Tax { get; set; }
        #endregion

    }
}
