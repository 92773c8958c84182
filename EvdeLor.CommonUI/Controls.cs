using System.Windows.Controls;

namespace EvdeLor.CommonUI
{
    /// <summary>
    /// An image placed on a layout canvas; Content is the Image whose Source the display sets.
    /// Stored layouts name it as ui:ucImage (XamlReader/XamlWriter need the parameterless constructor).
    /// </summary>
    public class ucImage : UserControl
    {
        public ucImage()
        {
            Content = new Image();
        }
    }

    /// <summary>
    /// The advert block of a layout; Content is the Canvas the rotating advert is put in.
    /// </summary>
    public class ucAdvertisement : UserControl
    {
        public ucAdvertisement()
        {
            Content = new Canvas();
        }
    }

    /// <summary>
    /// A text box of a layout or text resource; Content is the TextBlock holding the text.
    /// </summary>
    public class ucResourceTextBlock : UserControl
    {
        public ucResourceTextBlock()
        {
            Content = new TextBlock();
        }
    }
}
