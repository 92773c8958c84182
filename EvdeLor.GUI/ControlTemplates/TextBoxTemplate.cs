/*
 * Describes a layout text block for the designer's property grid: two colours, the message and its
 * text formatting, all plain auto-properties added to PropertyGridBaseClass. wLayout forwards each
 * edit by property name, so renaming a property changes the key LayoutViewModel receives.
 */
namespace EvdeLor.GUI.ControlTemplates
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Media;
    using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
    /// <summary>
    /// Property-grid description of a text block (ucResourceTextBlock holding a TextBlock): the
    /// message, its colours and text formatting on top of the base layout properties. The
    /// property names are the ones wAdvancedConfiguration and LayoutViewModel switch on.
    /// </summary>
    public class TextBoxTemplate : PropertyGridBaseClass
    {
        #region Appearance properties
        /// <summary>
        /// Colour values, not brushes. Color is a struct, so these are never null.
        /// </summary>
        [LocalizedCategory("CategoryBrush")]
        [LocalizedDisplayName("PropertyBackground")]
        [LocalizedDescription("DescriptionBackground")]
        [Browsable(true)]
        public Color Background { get; set; }

        [LocalizedCategory("CategoryBrush")]
        [LocalizedDisplayName("PropertyForeground")]
        [LocalizedDescription("DescriptionForeground")]
        [Browsable(true)]
        public Color Foreground { get; set; }
        #endregion
        #region Text Properties

        /// <summary>
        /// Edited with ContentEditor rather than a plain grid text box; stays null until set.
        /// </summary>
        [LocalizedCategory("CategoryText")]
        [LocalizedDisplayName("PropertyMessage")]
        [LocalizedDescription("DescriptionMessage")]
        [Editor(typeof(ContentEditor), typeof(ContentEditor))]
        public string Message { get; set; }

        [LocalizedCategory("CategoryText")]
        [LocalizedDisplayName("PropertyFontSize")]
        [LocalizedDescription("DescriptionFontSize")]
        public double FontSize { get; set; }

        /// <summary>
        /// Font choices reuse OrdercontentTemplate's item-source classes, so both templates offer
        /// the same lists.
        /// </summary>
        [LocalizedCategory("CategoryText")]
        [LocalizedDisplayName("PropertyFontFamily")]
        [LocalizedDescription("DescriptionFontFamily")]
        [ItemsSource(typeof(OrdercontentTemplate.FontFamilyItemsSource))]
        public FontFamily FontFamily { get; set; }

        [LocalizedCategory("CategoryText")]
        [LocalizedDisplayName("PropertyFontStyle")]
        [LocalizedDescription("DescriptionFontStyle")]
        [ItemsSource(typeof(OrdercontentTemplate.FontStyleItemsSource))]
        public FontStyle FontStyle { get; set; }

        [LocalizedCategory("CategoryText")]
        [LocalizedDisplayName("PropertyFontWeight")]
        [LocalizedDescription("DescriptionFontWeight")]
        [ItemsSource(typeof(OrdercontentTemplate.FontWeightItemsSource))]
        public FontWeight FontWeight { get; set; }

        /// <summary>
        /// TextAlignment and TextWrapping are enums without an item source, so the grid offers
        /// their members.
        /// </summary>
        [LocalizedCategory("CategoryText")]
        [LocalizedDisplayName("PropertyTextAlignment")]
        [LocalizedDescription("DescriptionTextAlignment")]
        public TextAlignment TextAlignment { get; set; }

        [LocalizedCategory("CategoryText")]
        [LocalizedDisplayName("PropertyTextWrapping")]
        [LocalizedDescription("DescriptionTextWrapping")]
        public TextWrapping TextWrapping { get; set; }
        #endregion
    }
}
