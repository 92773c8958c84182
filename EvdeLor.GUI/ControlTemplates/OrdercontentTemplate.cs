/*
 * Holds the PropertyGrid settings of the Ordercontent template: background and foreground colours
 * and text settings, on top of the layout and border fields of PropertyGridBaseClass. The
 * attributes take category, label and description text from resource keys. The nested item sources
 * fill the drop-downs for font family, style and weight.
 */
namespace EvdeLor.GUI.ControlTemplates
{
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
    public class OrdercontentTemplate : PropertyGridBaseClass, INotifyPropertyChanged
    {
        

        #region Appearance properties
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

        [LocalizedCategory("CategoryText")]
        [LocalizedDisplayName("PropertyFontSize")]
        [LocalizedDescription("DescriptionFontSize")]
        public double FontSize { get; set; }

        [LocalizedCategory("CategoryText")]
        [LocalizedDisplayName("PropertyLineHeight")]
        [LocalizedDescription("DescriptionLineHeight")]
        public double LineHeight { get; set; }


        [LocalizedCategory("CategoryText")]
        [LocalizedDisplayName("PropertyFontFamily")]
        [LocalizedDescription("DescriptionFontFamily")]
        [ItemsSource(typeof(FontFamilyItemsSource))]
        public FontFamily FontFamily { get; set; }

        [LocalizedCategory("CategoryText")]
        [LocalizedDisplayName("PropertyFontStyle")]
        [LocalizedDescription("DescriptionFontStyle")]
        [ItemsSource(typeof(FontStyleItemsSource))]
        public FontStyle FontStyle { get; set; }

        [LocalizedCategory("CategoryText")]
        [LocalizedDisplayName("PropertyFontWeight")]
        [LocalizedDescription("DescriptionFontWeight")]
        [ItemsSource(typeof(FontWeightItemsSource))]
        public FontWeight FontWeight { get; set; }
        #endregion
        #region Interface Members

        /// <summary>
        /// Hides the base class's event. Notifications raised through this class's
        /// OnTemplatePropertyChanged reach only subscribers of this event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnTemplatePropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion
        public class FontFamilyItemsSource : IItemsSource
        {
            public ItemCollection GetValues()
            {
                // A FontFamily's string form is its source name, so the installed families are
                // listed alphabetically by name. The list is rebuilt on each call.
                var fonts = from f in Fonts.SystemFontFamilies orderby f.ToString() ascending select f;
                ItemCollection items = new ItemCollection();
                foreach (var font in fonts)
                    items.Add(font);

                return items;
            }
        }
        public class FontStyleItemsSource : IItemsSource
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
        public class FontWeightItemsSource : IItemsSource
        {
            public ItemCollection GetValues()
            {
                // Offers four weights in this order. The PrePayment label list has Medium where
                // this one has ExtraBold.
                ItemCollection items = new ItemCollection();

                items.Add("Normal");
                items.Add("Bold");
                items.Add("Light");
                items.Add("ExtraBold");
                return items;
            }
        }



    }
}
