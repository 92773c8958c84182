namespace EvdeLor.GUI.ControlTemplates
{
    /// <summary>
    /// Class ResourceStrings
    /// </summary>
    public static class ResourceStrings
    {
        #region Common Propertygrid Constants
        /// <summary>
        /// Name Of PropertyGrid 
        /// </summary>
        public const string PropertyName = "PropertyName";

        /// <summary>
        /// Category Common
        /// </summary>
        public const string CategoryCommon = "CateogryCommon";

        /// <summary>
        /// Description of Property Grid.
        /// </summary>
        public const string DescriptionName = "DescriptionName";

        #endregion

        #region Common Category
        /// <summary>
        /// Category Layout
        /// </summary>
        public const string CategoryLayout = "CategoryLayout";

        /// <summary>
        /// Property Width
        /// </summary>
        public const string PropertyWidth = "PropertyWidth";

        /// <summary>
        /// Description Width
        /// </summary>
        public const string DescriptionWidth = "DescriptionWidth";

        /// <summary>
        /// Property Height
        /// </summary>
        public const string PropertyHeight = "PropertyHeight";

        /// <summary>
        /// Description Height
        /// </summary>
        public const string DescriptionHeight = "DescriptionHeight";

        /// <summary>
        /// Property ZIndex
        /// </summary>
        public const string PropertyZIndex = "PropertyZIndex";

        /// <summary>
        /// Description ZIndex
        /// </summary>
        public const string DescriptionZIndex = "DescriptionZIndex";

        /// <summary>
        /// PropertyXCoordinate
        /// </summary>
        public const string PropertyXCoordinate = "PropertyXCoordinate";

        /// <summary>
        /// DescriptionXCoordinate
        /// </summary>
        public const string DescriptionXCoordinate = "DescriptionXCoordinate";

        /// <summary>
        /// PropertyYCoordinate
        /// </summary>
        public const string PropertyYCoordinate = "PropertyYCoordinate";
        
        /// <summary>
        /// DescriptionYCoordinate
        /// </summary>
        public const string DescriptionYCoordinate = "DescriptionYCoordinate";

        #endregion

        #region Brush
        /// <summary>
        /// CategoryBrush
        /// </summary>
        public const string CategoryBrush = "CategoryBrush";

        /// <summary>
        /// PropertyBorder
        /// </summary>
        public const string PropertyBorder = "PropertyBorder";

        /// <summary>
        /// DescriptionBorder
        /// </summary>
        public const string DescriptionBorder = "DescriptionBorder";

        /// <summary>
        /// CategoryMiscellaneous
        /// </summary>
        public const string CategoryMiscellaneous = "CategoryMiscellaneous";

        #endregion

        #region Miscellaneous
       
        /// <summary>
        /// Property Source
        /// </summary>
        public const string PropertySource = "PropertySource";
        
        /// <summary>
        /// Description Source
        /// </summary>
        public const string DescriptionSource = "DescriptionSource";

        /// <summary>
        /// Property Stretch
        /// </summary>
        public const string PropertyStretch = "PropertyStretch";
        
        /// <summary>
        /// DescriptionStretch
        /// </summary>
        public const string DescriptionStretch = "DescriptionStretch";
        
        /// <summary>
        /// PropertyBackground
        /// </summary>
        public const string PropertyBackground = "PropertyBackground";
       
        /// <summary>
        /// DescriptionBackground
        /// </summary>
        public const string DescriptionBackground = "DescriptionBackground";
        
        /// <summary>
        /// DescriptionForeground
        /// </summary>
        public const string DescriptionForeground = "DescriptionForeground";
        
        /// <summary>
        /// PropertyForeground
        /// </summary>
        public const string PropertyForeground = "PropertyForeground";

        #endregion

        #region  Text
        /// <summary>
        /// Category Text
        /// </summary>
        public const string CategoryText = "CategoryText";

        /// <summary>
        /// Property FontSize
        /// </summary>
        public const string PropertyFontSize = "PropertyFontSize";

        /// <summary>
        /// DescriptionFontSize
        /// </summary>
        public const string DescriptionFontSize = "DescriptionFontSize";
        
        /// <summary>
        /// PropertyFontFamily
        /// </summary>
        public const string PropertyFontFamily = "PropertyFontFamily";
        
        /// <summary>
        /// DescriptionFontFamily
        /// </summary>
        public const string DescriptionFontFamily = "DescriptionFontFamily";
        
        /// <summary>
        /// PropertyFontStyle
        /// </summary>
        public const string PropertyFontStyle = "PropertyFontStyle";

        /// <summary>
        /// DescriptionFontStyle
        /// </summary>
        public const string DescriptionFontStyle = "DescriptionFontStyle";
        
        /// <summary>
        /// PropertyFontWeight
        /// </summary>
        public const string PropertyFontWeight = "PropertyFontWeight";
       
        /// <summary>
        /// DescriptionFontWeight
        /// </summary>
        public const string DescriptionFontWeight = "DescriptionFontWeight";
        
        /// <summary>
        /// PropertyTextAlignment
        /// </summary>
        public const string PropertyTextAlignment = "PropertyTextAlignment";
        
        /// <summary>
        /// DescriptionTextAlignment
        /// </summary>
        public const string DescriptionTextAlignment = "DescriptionTextAlignment";
       
        /// <summary>
        /// PropertyTextWrapping
        /// </summary>
        public const string PropertyTextWrapping = "PropertyTextWrapping";
        
        /// <summary>
        /// DescriptionTextWrapping
        /// </summary>
        public const string DescriptionTextWrapping = "DescriptionTextWrapping";
        
        /// <summary>
        /// PropertyMessage
        /// </summary>
        public const string PropertyMessage = "PropertyMessage";
        
        /// <summary>
        /// DescriptionMessage
        /// </summary>
        public const string DescriptionMessage = "DescriptionMessage";

        #endregion      
    
        #region  Total
        /// <summary>
        /// Category For Total Label
        /// </summary>
        public const string CategoryLabelTotal = "CategoryLabelTotal";

        /// <summary>
        /// Category For Total Value
        /// </summary>
        public const string CategoryValueTotal = "CategoryValueTotal";

        /// <summary>
        /// Property Label Background
        /// </summary>
        public const string PropertyLabelBackground = "PropertyLabelBackground";

        /// <summary>
        /// Property Label Foreground
        /// </summary>
        public const string PropertyLabelForeground = "PropertyLabelForeground";

        /// <summary>
        /// Property Label Content
        /// </summary>
        public const string PropertyLabelContent = "PropertyLabelContent";

        /// <summary>
        /// Property Label Font Size
        /// </summary>
        public const string PropertyLabelFontSize = "PropertyLabelFontSize";

        /// <summary>
        /// Property Label Font Family
        /// </summary>
        public const string PropertyLabelFontFamily = "PropertyLabelFontFamily";

        /// <summary>
        /// Property Label Font Style
        /// </summary>
        public const string PropertyLabelFontStyle = "PropertyLabelFontStyle";

        /// <summary>
        /// Property Label Font Weight
        /// </summary>
        public const string PropertyLabelFontWeight = "PropertyLabelFontWeight";

        /// <summary>
        /// Property Value Background
        /// </summary>
        public const string PropertyValueBackground = "PropertyValueBackground";

        /// <summary>
        /// Property Value Foreground
        /// </summary>
        public const string PropertyValueForeground = "PropertyValueForeground";

        /// <summary>
        /// Property Value Font Size
        /// </summary>
        public const string PropertyValueFontSize = "PropertyValueFontSize";

        /// <summary>
        /// Property Value Font Family
        /// </summary>
        public const string PropertyValueFontFamily = "PropertyValueFontFamily";

        /// <summary>
        /// Property Value Font Style
        /// </summary>
        public const string PropertyValueFontStyle = "PropertyValueFontStyle";

        /// <summary>
        /// Property Value Font Weight
        /// </summary>
        public const string PropertyValueFontWeight = "PropertyValueFontWeight";

        /// <summary>
        /// Property Layout
        /// </summary>
        public const string PropertyLayout = "PropertyLayout";
        /// <summary>
        /// DescriptionContent
        /// </summary>
        public const string DescriptionContent = "DescriptionContent";

        /// <summary>
        /// DescriptionLayout
        /// </summary>
        public const string DescriptionLayout = "DescriptionLayout";

        #endregion

        #region  SubTotal
        /// <summary>
        /// Category For SubTotal Label
        /// </summary>
        public const string CategoryLabelSubTotal = "CategoryLabelSubTotal";

        /// <summary>
        /// Category For SubTotal Value
        /// </summary>
        public const string CategoryValueSubTotal = "CategoryValueSubTotal";

        #endregion

        #region  PrePayment
        /// <summary>
        /// Category For PrePayment Label
        /// </summary>
        public const string CategoryLabelPrePayment = "CategoryLabelPrePayment";

        /// <summary>
        /// Category For PrePayment Value
        /// </summary>
        public const string CategoryValuePrePayment = "CategoryValuePrePayment";

        #endregion

        #region  Total Discount
        /// <summary>
        /// Category For TotalDiscount Label
        /// </summary>
        public const string CategoryLabelTotalDiscount = "CategoryLabelTotalDiscount";

        /// <summary>
        /// Category For TotalDiscount Value
        /// </summary>
        public const string CategoryValueTotalDiscount = "CategoryValueTotalDiscount";

        #endregion

        #region Product Discount
        /// <summary>
        /// Property Name For ProductDiscount Line Height
        /// </summary>
        public const string PropertyLineHeight = "PropertyLineHeight";

        /// <summary>
        /// Property Description For ProductDiscount Line Height
        /// </summary>
        public const string DescriptionLineHeight = "DescriptionLineHeight";

        #endregion
    }
}
