/*
 * Order line item with text fields for id, name, price and quantity, plus display and type flags
 * and a WPF Thickness margin for placement.
 */
using System.Windows;

namespace EvdeLor.BAL.Model
{
    public class ItemModel
    {
        #region Accessors
        public string ItemID { get; set; }
        public string ItemName { get; set; }
        public string Price { get; set; }
        public string Qty { get; set; }
        public bool IsModifier { get; set; }
        public bool ToBeDisplayed { get; set; }
        public bool ItemDeleted { get; set; }
        public bool IsCombo { get; set; }
        public Thickness Margin { get; set; }
        #endregion
    }
}
