/*
 * Describes a surcharge block for the layout designer's property grid: a DockPanel whose first
 * label is the caption and whose second label the customer display fills with the current order's
 * Tax. The display matches the control by the ControlType text "SurChargeTemplate". Label
 * properties style the caption, Value properties style the amount, and DockPanel sets the
 * arrangement. All members are plain auto-properties, and edits reach
 * LayoutViewModel.UpdateSelectedControl keyed by property name.
 */
using System.Windows;
using System.Windows.Media;

namespace EvdeLor.GUI.ControlTemplates
{
    /// <summary>
    ///  SurChargeTemplate Class: the same shape as TotalTemplate under its own categories; it reuses
    ///  TotalTemplate's editor and item sources.
    /// </summary>
    public class SurChargeTemplate : PropertyGridBaseClass
    {
        #region Label Deatails

        /// <summary>
        /// Uses the same display-name and description keys as SubTotalTemplate; only the category
        /// keys, CategoryLabelSurCharge and CategoryValueSurCharge, differ.
        /// </summary>
        [LocalizedCategory("CategoryLabelSurCharge")]
        [LocalizedDisplayName("PropertyLabelBackground")]
        [LocalizedDescription("DescriptionBackground")]
        [System.ComponentModel.Browsable(true)]
        public Color LabelBackground { get; set; }

        [LocalizedCategory("CategoryLabelSurCharge")]
        [LocalizedDisplayName("PropertyLabelForeground")]
        [LocalizedDescription("DescriptionForeground")]
        [System.ComponentModel.Browsable(true)]
        public Color LabelForeground { get; set; }

        /// <summary>
        /// Edited with TotalTemplate's nested ContentEditor; the object type leaves the stored
        /// value to whatever that editor produces. It holds caption text, never the amount.
        /// </summary>
        [LocalizedCategory("CategoryLabelSurCharge")]
        [LocalizedDisplayName("PropertyLabelContent")]
        [LocalizedDescription("DescriptionContent")]
        [System.ComponentModel.Editor(typeof(TotalTemplate.ContentEditor), typeof(TotalTemplate.ContentEditor))]
        public object LabelContent { get; set; }

        /// <summary>
        /// Free numeric entry with no choice list; left unset it is 0.
        /// </summary>
        [LocalizedCategory("CategoryLabelSurCharge")]
        [LocalizedDisplayName("PropertyLabelFontSize")]
        [LocalizedDescription("DescriptionFontSize")]
        public double LabelFontSize { get; set; }

        /// <summary>
        /// Choices come from TotalTemplate's nested item-source classes, which keep separate Label
        /// and Value lists for family, style and weight.
        /// </summary>
        [LocalizedCategory("CategoryLabelSurCharge")]
        [LocalizedDisplayName("PropertyLabelFontFamily")]
        [LocalizedDescription("DescriptionFontFamily")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(TotalTemplate.LabelFontFamilyItemsSource))]
        public FontFamily LabelFontFamily { get; set; }

        [LocalizedCategory("CategoryLabelSurCharge")]
        [LocalizedDisplayName("PropertyLabelFontStyle")]
        [LocalizedDescription("DescriptionFontStyle")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(TotalTemplate.LabelFontStyleItemsSource))]
        public FontStyle LabelFontStyle { get; set; }

        [LocalizedCategory("CategoryLabelSurCharge")]
        [LocalizedDisplayName("PropertyLabelFontWeight")]
        [LocalizedDescription("DescriptionFontWeight")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(TotalTemplate.LabelFontWeightItemsSource))]
        public FontWeight LabelFontWeight { get; set; }
        #endregion

        #region Value Deatails

        /// <summary>
        /// The template has no content property for the amount: the display writes the order's Tax
        /// into the second label on every order update, and null when there is no order.
        /// </summary>
        [LocalizedCategory("CategoryValueSurCharge")]
        [LocalizedDisplayName("PropertyValueBackground")]
        [LocalizedDescription("DescriptionBackground")]
        [System.ComponentModel.Browsable(true)]
        public Color ValueBackground { get; set; }

        [LocalizedCategory("CategoryValueSurCharge")]
        [LocalizedDisplayName("PropertyValueForeground")]
        [LocalizedDescription("DescriptionForeground")]
        [System.ComponentModel.Browsable(true)]
        public Color ValueForeground { get; set; }

        [LocalizedCategory("CategoryValueSurCharge")]
        [LocalizedDisplayName("PropertyValueFontSize")]
        [LocalizedDescription("DescriptionFontSize")]
        public double ValueFontSize { get; set; }

        [LocalizedCategory("CategoryValueSurCharge")]
        [LocalizedDisplayName("PropertyValueFontFamily")]
        [LocalizedDescription("DescriptionFontFamily")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(TotalTemplate.ValueFontFamilyItemsSource))]
        public FontFamily ValueFontFamily { get; set; }

        [LocalizedCategory("CategoryValueSurCharge")]
        [LocalizedDisplayName("PropertyValueFontStyle")]
        [LocalizedDescription("DescriptionFontStyle")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(TotalTemplate.ValueFontStyleItemsSource))]
        public FontStyle ValueFontStyle { get; set; }

        [LocalizedCategory("CategoryValueSurCharge")]
        [LocalizedDisplayName("PropertyValueFontWeight")]
        [LocalizedDescription("DescriptionFontWeight")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(TotalTemplate.ValueFontWeightItemsSource))]
        public FontWeight ValueFontWeight { get; set; }
        #endregion

        /// <summary>
        /// Shares the CategoryLayout group key with SubTotalTemplate. A change here reaches the
        /// view model under the name "DockPanel".
        /// </summary>
        [LocalizedCategory("CategoryLayout")]
        [LocalizedDisplayName("PropertyLayout")]
        [LocalizedDescription("DescriptionLayout")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(TotalTemplate.DockPanelItemsSource))]
        public DockExt DockPanel { get; set; }
    }
}
