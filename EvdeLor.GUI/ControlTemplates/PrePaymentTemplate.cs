/*
 * Holds the PropertyGrid settings of the prepayment element, which has two text parts: a label and
 * a value. Each part has its own colours and font settings, grouped under its own resource
 * category, and the label also has editable content. A DockExt property sets the layout.
 * ContentEditor edits the label content as multi-line text. The nested item sources fill the font
 * and dock drop-downs, and they differ only where their lists are written out.
 */
namespace EvdeLor.GUI.ControlTemplates
{
    using System.Linq;
    using System.Windows.Media;
    using System.ComponentModel;
    using System.Windows;
    using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
    using ItemCollection = Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection;

    public class PrePaymentTemplate : PropertyGridBaseClass, INotifyPropertyChanged
    {


        #region Label's Appearance properties
        /// <summary>
        /// The label and value properties reuse the same description keys but use separate category
        /// keys, so the grid shows them as two groups.
        /// </summary>
        [LocalizedCategory("CategoryLabelPrePayment")]
        [LocalizedDisplayName("PropertyLabelBackground")]
        [LocalizedDescription("DescriptionBackground")]
        [Browsable(true)]
        public Color LabelBackground { get; set; }

        [LocalizedCategory("CategoryLabelPrePayment")]
        [LocalizedDisplayName("PropertyLabelForeground")]
        [LocalizedDescription("DescriptionForeground")]
        [Browsable(true)]
        public Color LabelForeground { get; set; }
        [LocalizedCategory("CategoryLabelPrePayment")]
        [LocalizedDisplayName("PropertyLabelContent")]
        [LocalizedDescription("DescriptionContent")]
        [Editor(typeof(ContentEditor), typeof(ContentEditor))]
        public object LabelContent { get; set; }
        #endregion
        #region Label's Text Properties

        [LocalizedCategory("CategoryLabelPrePayment")]
        [LocalizedDisplayName("PropertyLabelFontSize")]
        [LocalizedDescription("DescriptionFontSize")]
        public double LabelFontSize { get; set; }

        [LocalizedCategory("CategoryLabelPrePayment")]
        [LocalizedDisplayName("PropertyLabelFontFamily")]
        [LocalizedDescription("DescriptionFontFamily")]
        [ItemsSource(typeof(LabelFontFamilyItemsSource))]
        public FontFamily LabelFontFamily { get; set; }

        [LocalizedCategory("CategoryLabelPrePayment")]
        [LocalizedDisplayName("PropertyLabelFontStyle")]
        [LocalizedDescription("DescriptionFontStyle")]
        [ItemsSource(typeof(LabelFontStyleItemsSource))]
        public FontStyle LabelFontStyle { get; set; }

        [LocalizedCategory("CategoryLabelPrePayment")]
        [LocalizedDisplayName("PropertyLabelFontWeight")]
        [LocalizedDescription("DescriptionFontWeight")]
        [ItemsSource(typeof(LabelFontWeightItemsSource))]
        public FontWeight LabelFontWeight { get; set; }
        #endregion
        #region Value's Appearance properties
        [LocalizedCategory("CategoryValuePrePayment")]
        [LocalizedDisplayName("PropertyValueBackground")]
        [LocalizedDescription("DescriptionBackground")]
        [Browsable(true)]
        public Color ValueBackground { get; set; }

        [LocalizedCategory("CategoryValuePrePayment")]
        [LocalizedDisplayName("PropertyValueForeground")]
        [LocalizedDescription("DescriptionForeground")]
        [Browsable(true)]
        public Color ValueForeground { get; set; }

        #endregion
        #region Value's Text Properties

        [LocalizedCategory("CategoryValuePrePayment")]
        [LocalizedDisplayName("PropertyValueFontSize")]
        [LocalizedDescription("DescriptionFontSize")]
        public double ValueFontSize { get; set; }

        [LocalizedCategory("CategoryValuePrePayment")]
        [LocalizedDisplayName("PropertyValueFontFamily")]
        [LocalizedDescription("DescriptionFontFamily")]
        [ItemsSource(typeof(ValueFontFamilyItemsSource))]
        public FontFamily ValueFontFamily { get; set; }

        [LocalizedCategory("CategoryValuePrePayment")]
        [LocalizedDisplayName("PropertyValueFontStyle")]
        [LocalizedDescription("DescriptionFontStyle")]
        [ItemsSource(typeof(ValueFontStyleItemsSource))]
        public FontStyle ValueFontStyle { get; set; }

        [LocalizedCategory("CategoryValuePrePayment")]
        [LocalizedDisplayName("PropertyValueFontWeight")]
        [LocalizedDescription("DescriptionFontWeight")]
        [ItemsSource(typeof(ValueFontWeightItemsSource))]
        public FontWeight ValueFontWeight { get; set; }
        #endregion


        #region Layout Properties
        [LocalizedCategory("CategoryLayout")]
        [LocalizedDisplayName("PropertyLayout")]
        [LocalizedDescription("DescriptionLayout")]
        [ItemsSource(typeof(DockPanelItemsSource))]
        public DockExt DockPanel { get; set; }
        #endregion

        #region Interface Members

        /// <summary>
        /// Hides the base class's event. Because the class restates INotifyPropertyChanged,
        /// interface subscribers attach here and not to the base event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnTemplatePropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        public class ContentEditor : ITypeEditor
        {
            public FrameworkElement ResolveEditor(Xceed.Wpf.Toolkit.PropertyGrid.PropertyItem propertyItem)
            {
                // Wrapping together with AcceptsReturn lets the content span several lines, and
                // Enter inserts a line break.
                TextBox textBox =
               new TextBox() { TextWrapping = TextWrapping.Wrap, 
                  AcceptsReturn = true };
     
                    
                Binding binding = new Binding("Value");
                binding.Source = propertyItem;
                binding.ValidatesOnExceptions = true;
                binding.ValidatesOnDataErrors = true;
                // A read-only item gets OneWay, so its text is shown but edits are not written
                // back.
                binding.Mode = propertyItem.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay;
                // Writes to Value on every keystroke, not only when focus leaves the box, so the
                // grid item follows the typing.
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                BindingOperations.SetBinding(textBox, TextBox.TextProperty, binding);

                return textBox;
            }
        }
        public class LabelFontFamilyItemsSource : IItemsSource
        {
            public ItemCollection GetValues()
            {
                // Lists installed families alphabetically by source name, as FontFamily objects
                // that match LabelFontFamily's type.
                var fonts = from f in Fonts.SystemFontFamilies orderby f.ToString() ascending select f;
                ItemCollection items = new ItemCollection();
                foreach (var font in fonts)
                    items.Add(font);

                return items;
            }
        }
        public class LabelFontStyleItemsSource : IItemsSource
        {
            public ItemCollection GetValues()
            {
                ItemCollection items = new ItemCollection();
                items.Add("Italic");
                items.Add("Normal");
                items.Add("Oblique");
                return items;
            }
        }
        public class LabelFontWeightItemsSource : IItemsSource
        {
            public ItemCollection GetValues()
            {
                // Unlike the value and Ordercontent weight lists, this one offers Medium in place
                // of ExtraBold.
                ItemCollection items = new ItemCollection();

                items.Add("Normal");
                items.Add("Bold");
                items.Add("Light");
                items.Add("Medium");
                return items;
            }
        }

        public class ValueFontFamilyItemsSource : IItemsSource
        {
            public ItemCollection GetValues()
            {
                // Same sorted list of installed families as the label source, built again on each
                // call.
                var fonts = from f in Fonts.SystemFontFamilies orderby f.ToString() ascending select f;
                ItemCollection items = new ItemCollection();
                foreach (var font in fonts)
                    items.Add(font);

                return items;
            }
        }
        public class ValueFontStyleItemsSource : IItemsSource
        {
            public ItemCollection GetValues()
            {
                ItemCollection items = new ItemCollection();
                items.Add("Italic");
                items.Add("Normal");
                items.Add("Oblique");
                return items;
            }
        }
        public class ValueFontWeightItemsSource : IItemsSource
        {
            public ItemCollection GetValues()
            {
                // Offers Normal, Bold, Light and ExtraBold, which differs from the label weight
                // list.
                ItemCollection items = new ItemCollection();

                items.Add("Normal");
                items.Add("Bold");
                items.Add("Light");
                items.Add("ExtraBold");
                return items;
            }
        }

        public class DockPanelItemsSource : IItemsSource
        {
            public ItemCollection GetValues()
            {

                // The names follow the DockExt members, with Justify last. The grid converts the
                // chosen string to the DockExt property.
                ItemCollection items = new ItemCollection();
                items.Add("Left");
                items.Add("Right");
                items.Add("Top");
                items.Add("Bottom");
                items.Add("Justify");
                return items;
            }
        }

        #endregion





    }
}
