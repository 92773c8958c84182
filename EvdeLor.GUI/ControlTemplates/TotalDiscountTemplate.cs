/*
 * Holds the styling settings for a total-discount label and its value so they can be edited in an
 * Xceed PropertyGrid. Each public property carries localized category, display-name and
 * description keys that match constants in ResourceStrings. The nested IItemsSource classes named
 * in ItemsSource attributes supply the drop-down choices, and the nested ContentEditor gives
 * LabelContent a multi-line text box. Every property is a plain auto-property, so listeners hear
 * of a change only when a caller invokes OnTemplatePropertyChanged with the property's name.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Xceed.Wpf.Toolkit.PropertyGrid;

namespace EvdeLor.GUI.ControlTemplates
{
    /// <summary>
    ///  TotalDiscountTemplate Class
    /// </summary>
    public class TotalDiscountTemplate : PropertyGridBaseClass, System.ComponentModel.INotifyPropertyChanged
    {
        #region Label Deatails

        /// <summary>
        /// Gets or sets label Background
        /// </summary>
        [LocalizedCategory("CategoryLabelTotalDiscount")]
        [LocalizedDisplayName("PropertyLabelBackground")]
        [LocalizedDescription("DescriptionBackground")]
        [System.ComponentModel.Browsable(true)]
        public Color LabelBackground
        {
            // Background of the label row; as a Color struct it starts as default(Color), whose
            // alpha is 0, so it is fully transparent until assigned.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets label Foreground
        /// </summary>
        [LocalizedCategory("CategoryLabelTotalDiscount")]
        [LocalizedDisplayName("PropertyLabelForeground")]
        [LocalizedDescription("DescriptionForeground")]
        [System.ComponentModel.Browsable(true)]
        public Color LabelForeground
        {
            // Shares the DescriptionForeground key with ValueForeground, so both rows show the
            // same help text; only the category and display-name keys tell them apart.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets label content
        /// </summary>
        [LocalizedCategory("CategoryLabelTotalDiscount")]
        [LocalizedDisplayName("PropertyLabelContent")]
        [LocalizedDescription("DescriptionContent")]
        [System.ComponentModel.Editor(typeof(ContentEditor), typeof(ContentEditor))]
        public object LabelContent
        {
            // Typed as object and null until set. Inside this class typeof(ContentEditor) resolves
            // to the nested ContentEditor, not the namespace-level one, and an edit there pushes
            // the TextBox's string text into this property.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets label FontSize
        /// </summary>
        [LocalizedCategory("CategoryLabelTotalDiscount")]
        [LocalizedDisplayName("PropertyLabelFontSize")]
        [LocalizedDescription("DescriptionFontSize")]
        public double LabelFontSize
        {
            // With no ItemsSource or Editor attribute, the grid uses its default editor for
            // double; the value starts at 0 and no range is enforced here.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets label FontFamily
        /// </summary>
        [LocalizedCategory("CategoryLabelTotalDiscount")]
        [LocalizedDisplayName("PropertyLabelFontFamily")]
        [LocalizedDescription("DescriptionFontFamily")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(LabelFontFamilyItemsSource))]
        public FontFamily LabelFontFamily
        {
            // Choices come from LabelFontFamilyItemsSource, the installed system fonts sorted by
            // name; the property is null until a family is chosen.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets label Font Style
        /// </summary>
        [LocalizedCategory("CategoryLabelTotalDiscount")]
        [LocalizedDisplayName("PropertyLabelFontStyle")]
        [LocalizedDescription("DescriptionFontStyle")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(LabelFontStyleItemsSource))]
        public FontStyle LabelFontStyle
        {
            // The drop-down from LabelFontStyleItemsSource holds the strings Italic, Normal and
            // Oblique, while the property type is FontStyle, so the list entries are names, not
            // FontStyle values.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets label Font Weight
        /// </summary>
        [LocalizedCategory("CategoryLabelTotalDiscount")]
        [LocalizedDisplayName("PropertyLabelFontWeight")]
        [LocalizedDescription("DescriptionFontWeight")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(LabelFontWeightItemsSource))]
        public FontWeight LabelFontWeight
        {
            // LabelFontWeightItemsSource offers Normal, Bold, Light and Medium; the value row's
            // list replaces Medium with ExtraBold, so the two rows do not offer the same weights.
            get;
            set;
        }

        #endregion

        #region Value Deatails

        /// <summary>
        /// Gets or sets value Background
        /// </summary>
        [LocalizedCategory("CategoryValueTotalDiscount")]
        [LocalizedDisplayName("PropertyValueBackground")]
        [LocalizedDescription("DescriptionBackground")]
        [System.ComponentModel.Browsable(true)]
        public Color ValueBackground
        {
            // Mirrors LabelBackground but is filed under the CategoryValueTotalDiscount key, which
            // groups the value settings apart from the label settings in the grid.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets  value Foreground
        /// </summary>
        [LocalizedCategory("CategoryValueTotalDiscount")]
        [LocalizedDisplayName("PropertyValueForeground")]
        [LocalizedDescription("DescriptionForeground")]
        [System.ComponentModel.Browsable(true)]
        public Color ValueForeground
        {
            // Also transparent by default, like every Color property in this class.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets value FontSize
        /// </summary>
        [LocalizedCategory("CategoryValueTotalDiscount")]
        [LocalizedDisplayName("PropertyValueFontSize")]
        [LocalizedDescription("DescriptionFontSize")]
        public double ValueFontSize
        {
            // Starts at 0 and is independent of LabelFontSize; changing one leaves the other
            // untouched.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets value FontFamily
        /// </summary>
        [LocalizedCategory("CategoryValueTotalDiscount")]
        [LocalizedDisplayName("PropertyValueFontFamily")]
        [LocalizedDescription("DescriptionFontFamily")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(ValueFontFamilyItemsSource))]
        public FontFamily ValueFontFamily
        {
            // Uses its own ValueFontFamilyItemsSource, which rebuilds the same sorted font list as
            // the label's source on every call.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets value Font Style
        /// </summary>
        [LocalizedCategory("CategoryValueTotalDiscount")]
        [LocalizedDisplayName("PropertyValueFontStyle")]
        [LocalizedDescription("DescriptionFontStyle")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(ValueFontStyleItemsSource))]
        public FontStyle ValueFontStyle
        {
            // Offered the same three style names as the label row.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets value Font Weight
        /// </summary>
        [LocalizedCategory("CategoryValueTotalDiscount")]
        [LocalizedDisplayName("PropertyValueFontWeight")]
        [LocalizedDescription("DescriptionFontWeight")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(ValueFontWeightItemsSource))]
        public FontWeight ValueFontWeight
        {
            // The drop-down comes from ValueFontWeightItemsSource, whose fourth entry is ExtraBold
            // rather than the label's Medium.
            get;
            set;
        }
        #endregion 

        /// <summary>
        /// Gets or sets DockPanel
        /// </summary>
        [LocalizedCategory("CategoryLayout")]
        [LocalizedDisplayName("PropertyLayout")]
        [LocalizedDescription("DescriptionLayout")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(DockPanelItemsSource))]
        public DockExt DockPanel
        {
            // Defaults to DockExt.Left, value 0. The drop-down lists names in the order Left,
            // Right, Top, Bottom, Justify, which is not the enum's numeric order (Top is 1, Right
            // is 2), so a position in that list is not the enum value.
            get;
            set;
        }

        /// <summary>
        /// Property Change Event
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// On Template Property Changed
        /// </summary>
        /// <param name="name"></param>
        public void OnTemplatePropertyChanged(string name)
        {
            // The null check skips raising the event when nothing has subscribed; no setter above
            // calls this method, so code that changes a property and wants bindings refreshed must
            // call it itself.
            if (PropertyChanged != null)
            {
                // The sender is this template, and name is passed through unchanged with no check
                // that it names a real property.
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }

        #region PropertyEditor

        /// <summary>
        /// Content Editor Class for total discount
        /// </summary>
       public class ContentEditor : Xceed.Wpf.Toolkit.PropertyGrid.Editors.ITypeEditor
        {
            /// <summary>
            /// Resolve Editor
            /// </summary>
            /// <param name="propertyItem">Property Item</param>
            /// <returns></returns>
            public FrameworkElement ResolveEditor(Xceed.Wpf.Toolkit.PropertyGrid.PropertyItem propertyItem)
            {
                // AcceptsReturn and Wrap together make a multi-line field, so LabelContent can
                // hold text spanning several lines.
                var txtEditor = new System.Windows.Controls.TextBox()
                {
                    TextWrapping = System.Windows.TextWrapping.Wrap,
                    AcceptsReturn = true
                };

                // Binds to the PropertyItem's Value path: read-only items get OneWay so typing
                // never reaches the source, others get TwoWay, and the PropertyChanged trigger
                // writes on each keystroke instead of on focus loss. Setter exceptions and
                // IDataErrorInfo errors become validation errors rather than escaping.
                var b = new System.Windows.Data.Binding("Value")
                {
                    Source = propertyItem,
                    ValidatesOnExceptions = true,
                    ValidatesOnDataErrors = true,
                    Mode = propertyItem.IsReadOnly ? System.Windows.Data.BindingMode.OneWay : System.Windows.Data.BindingMode.TwoWay,
                    UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
                };

                // The binding is attached before the TextBox is returned, so the grid receives an
                // editor that already shows the current value.
                System.Windows.Data.BindingOperations.SetBinding(txtEditor, System.Windows.Controls.TextBox.TextProperty, b);
                return txtEditor;
            }
        }

        /// <summary>
        /// Label Font Family Items Source
        /// </summary>
        public class LabelFontFamilyItemsSource : Xceed.Wpf.Toolkit.PropertyGrid.Attributes.IItemsSource
        {
            /// <summary>
            /// Get Values
            /// </summary>
            /// <returns></returns>
            public Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection GetValues()
            {
                // Fonts.SystemFontFamilies are the families installed on the machine; ordering by
                // their string form gives an alphabetical list, e.g. a family named Alpha comes
                // before one named Beta.
                var fonts = System.Windows.Media.Fonts.SystemFontFamilies.OrderBy(x => x.ToString());
                var collectionItems = new Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection();

                // OrderBy is deferred, so the sort runs here, once per GetValues call; nothing is
                // cached between calls.
                foreach (var item in fonts)
                {
                    // Adds the FontFamily objects themselves rather than their names, so a chosen
                    // entry already has the property's type.
                    collectionItems.Add(item);
                }

                return collectionItems;
            }
        }

        /// <summary>
        /// Label Font Style Items Source
        /// </summary>
        public class LabelFontStyleItemsSource : Xceed.Wpf.Toolkit.PropertyGrid.Attributes.IItemsSource
        {
            /// <summary>
            /// Get Values
            /// </summary>
            /// <returns></returns>
            public Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection GetValues()
            {

                // A new collection is built on every call; the entries are plain strings.
                var collectionItems = new Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection();

                collectionItems.Add("Italic");
                collectionItems.Add("Normal");
                collectionItems.Add("Oblique");

                // Returns exactly three entries.
                return collectionItems;
            }
        }

        /// <summary>
        /// Label Font Weight Items Source
        /// </summary>
        public class LabelFontWeightItemsSource : Xceed.Wpf.Toolkit.PropertyGrid.Attributes.IItemsSource
        {
            /// <summary>
            /// Get Values
            /// </summary>
            /// <returns></returns>
            public Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection GetValues()
            {

                // Four weight names as strings; this list ends with Medium, whereas
                // ValueFontWeightItemsSource ends with ExtraBold.
                var collectionItems = new Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection();

                collectionItems.Add("Normal");
                collectionItems.Add("Bold");
                collectionItems.Add("Light");
                collectionItems.Add("Medium");
                return collectionItems;
            }
        }

        /// <summary>
        /// Value Font Family Items Source
        /// </summary>
        public class ValueFontFamilyItemsSource : Xceed.Wpf.Toolkit.PropertyGrid.Attributes.IItemsSource
        {
            /// <summary>
            /// Get Values
            /// </summary>
            /// <returns></returns>
            public Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection GetValues()
            {
                // Same enumeration and sort as LabelFontFamilyItemsSource; ValueFontFamily's
                // ItemsSource attribute names this type, so the value row uses this copy.
                var fonts = System.Windows.Media.Fonts.SystemFontFamilies.OrderBy(x => x.ToString());
                var collectionItems = new Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection();

                foreach (var item in fonts)
                {
                    collectionItems.Add(item);
                }

                return collectionItems;
            }
        }

        /// <summary>
        /// Value Font Style  Items Source
        /// </summary>
        public class ValueFontStyleItemsSource : Xceed.Wpf.Toolkit.PropertyGrid.Attributes.IItemsSource
        {
            /// <summary>
            /// Get Values
            /// </summary>
            /// <returns></returns>
            public Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection GetValues()
            {

                // Same three style strings, in the same order, as the label list.
                var collectionItems = new Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection();

                collectionItems.Add("Italic");
                collectionItems.Add("Normal");
                collectionItems.Add("Oblique");

                return collectionItems;
            }
        }

        /// <summary>
        /// Value Font Weight Items Source
        /// </summary>
        public class ValueFontWeightItemsSource : Xceed.Wpf.Toolkit.PropertyGrid.Attributes.IItemsSource
        {
            /// <summary>
            /// Get Values
            /// </summary>
            /// <returns></returns>
            public Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection GetValues()
            {

                // Lists Normal, Bold, Light and ExtraBold; only the last entry differs from the
                // label list.
                var collectionItems = new Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection();

                collectionItems.Add("Normal");
                collectionItems.Add("Bold");
                collectionItems.Add("Light");
                collectionItems.Add("ExtraBold");
                return collectionItems;
            }
        }

        /// <summary>
        /// DockPanel Items Source
        /// </summary>
        public class DockPanelItemsSource : Xceed.Wpf.Toolkit.PropertyGrid.Attributes.IItemsSource
        {
            /// <summary>
            /// Get Values
            /// </summary>
            /// <returns></returns>
            public Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection GetValues()
            {
                // Five names, one for each DockExt member, in the display order Left, Right, Top,
                // Bottom, Justify; they are strings, so the chosen entry is a name rather than a
                // DockExt value.
                var collectionItems = new Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection();
                collectionItems.Add("Left");
                collectionItems.Add("Right");
                collectionItems.Add("Top");
                collectionItems.Add("Bottom");
                collectionItems.Add("Justify");
                return collectionItems;
            }
        }

        #endregion

    }

}
