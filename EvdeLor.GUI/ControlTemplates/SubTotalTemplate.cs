/*
 * Describes a subtotal block for the layout designer's property grid: a DockPanel whose first
 * label is the caption and whose second label the customer display fills with the order's
 * SubTotal. The display finds it by the ControlType text "SubTotalTemplate". Label properties
 * style the caption, Value properties style the amount, and DockPanel picks the arrangement. Every
 * member is a plain auto-property; wLayout forwards each edit by property name to
 * LayoutViewModel.UpdateSelectedControl.
 */
using System.Windows;
using System.Windows.Media;

namespace EvdeLor.GUI.ControlTemplates
{
    /// <summary>
    ///  SubTotalTemplate Class: the same shape as TotalTemplate under its own categories; it reuses
    ///  TotalTemplate's editor and item sources.
    /// </summary>
    public class SubTotalTemplate : PropertyGridBaseClass
    {
        #region Label Deatails

        /// <summary>
        /// Caption properties share the CategoryLabelSubTotal group and amount properties share
        /// CategoryValueSubTotal. The display-name and description keys are the same ones
        /// SurChargeTemplate uses.
        /// </summary>
        [LocalizedCategory("CategoryLabelSubTotal")]
        [LocalizedDisplayName("PropertyLabelBackground")]
        [LocalizedDescription("DescriptionBackground")]
        [System.ComponentModel.Browsable(true)]
        public Color LabelBackground { get; set; }

        [LocalizedCategory("CategoryLabelSubTotal")]
        [LocalizedDisplayName("PropertyLabelForeground")]
        [LocalizedDescription("DescriptionForeground")]
        [System.ComponentModel.Browsable(true)]
        public Color LabelForeground { get; set; }

        /// <summary>
        /// Typed object and edited through TotalTemplate's nested ContentEditor, so that editor
        /// decides what is stored. It is the caption only, because the amount label's text comes
        /// from the order.
        /// </summary>
        [LocalizedCategory("CategoryLabelSubTotal")]
        [LocalizedDisplayName("PropertyLabelContent")]
        [LocalizedDescription("DescriptionContent")]
        [System.ComponentModel.Editor(typeof(TotalTemplate.ContentEditor), typeof(TotalTemplate.ContentEditor))]
        public object LabelContent { get; set; }

        /// <summary>
        /// No item source, so the grid accepts any double; unset, it stays 0.
        /// </summary>
        [LocalizedCategory("CategoryLabelSubTotal")]
        [LocalizedDisplayName("PropertyLabelFontSize")]
        [LocalizedDescription("DescriptionFontSize")]
        public double LabelFontSize { get; set; }

        /// <summary>
        /// ItemsSource makes the grid offer a choice list from TotalTemplate's nested classes
        /// instead of free entry. FontFamily is a class, so it stays null until chosen.
        /// </summary>
        [LocalizedCategory("CategoryLabelSubTotal")]
        [LocalizedDisplayName("PropertyLabelFontFamily")]
        [LocalizedDescription("DescriptionFontFamily")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(TotalTemplate.LabelFontFamilyItemsSource))]
        public FontFamily LabelFontFamily { get; set; }

        /// <summary>
        /// FontStyle and FontWeight are structs, so unlike the family they are never null.
        /// </summary>
        [LocalizedCategory("CategoryLabelSubTotal")]
        [LocalizedDisplayName("PropertyLabelFontStyle")]
        [LocalizedDescription("DescriptionFontStyle")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(TotalTemplate.LabelFontStyleItemsSource))]
        public FontStyle LabelFontStyle { get; set; }

        [LocalizedCategory("CategoryLabelSubTotal")]
        [LocalizedDisplayName("PropertyLabelFontWeight")]
        [LocalizedDescription("DescriptionFontWeight")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(TotalTemplate.LabelFontWeightItemsSource))]
        public FontWeight LabelFontWeight { get; set; }
        #endregion

        #region Value Deatails

        /// <summary>
        /// There is no value content property: each UpdateOrderGrid overwrites the second label
        /// with the order's SubTotal, or with null when there is no order.
        /// </summary>
        [LocalizedCategory("CategoryValueSubTotal")]
        [LocalizedDisplayName("PropertyValueBackground")]
        [LocalizedDescription("DescriptionBackground")]
        [System.ComponentModel.Browsable(true)]
        public Color ValueBackground { get; set; }

        [LocalizedCategory("CategoryValueSubTotal")]
        [LocalizedDisplayName("PropertyValueForeground")]
        [LocalizedDescription("DescriptionForeground")]
        [System.ComponentModel.Browsable(true)]
        public Color ValueForeground { get; set; }

        [LocalizedCategory("CategoryValueSubTotal")]
        [LocalizedDisplayName("PropertyValueFontSize")]
        [LocalizedDescription("DescriptionFontSize")]
        public double ValueFontSize { get; set; }

        [LocalizedCategory("CategoryValueSubTotal")]
        [LocalizedDisplayName("PropertyValueFontFamily")]
        [LocalizedDescription("DescriptionFontFamily")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(TotalTemplate.ValueFontFamilyItemsSource))]
        public FontFamily ValueFontFamily { get; set; }

        [LocalizedCategory("CategoryValueSubTotal")]
        [LocalizedDisplayName("PropertyValueFontStyle")]
        [LocalizedDescription("DescriptionFontStyle")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(TotalTemplate.ValueFontStyleItemsSource))]
        public FontStyle ValueFontStyle { get; set; }

        [LocalizedCategory("CategoryValueSubTotal")]
        [LocalizedDisplayName("PropertyValueFontWeight")]
        [LocalizedDescription("DescriptionFontWeight")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(TotalTemplate.ValueFontWeightItemsSource))]
        public FontWeight ValueFontWeight { get; set; }
        #endregion

        /// <summary>
        /// When this changes, wLayout passes the name "DockPanel" to UpdateSelectedControl, so
        /// renaming this or any property changes the key the view model receives.
        /// </summary>
        [LocalizedCategory("CategoryLayout")]
        [LocalizedDisplayName("PropertyLayout")]
        [LocalizedDescription("DescriptionLayout")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(TotalTemplate.DockPanelItemsSource))]
        public DockExt DockPanel { get; set; }
    }
}
