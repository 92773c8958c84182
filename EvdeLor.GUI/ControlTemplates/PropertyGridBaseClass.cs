/*
 * Supplies the fields common to every template in the PropertyGrid: size, canvas position,
 * z-order, a read-only name and a border colour. The labels come from resource keys through the
 * Localized attributes. The size and position setters round values to whole numbers before storing
 * them. Derived templates add their own properties and restate INotifyPropertyChanged with their
 * own event.
 */
namespace EvdeLor.GUI.ControlTemplates
{
    using System;
    using System.Resources;
    using System.ComponentModel;
    using System.Windows.Media;
    using EvdeLor.GUI.Properties;
    using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
    using Xceed.Wpf.Toolkit.PropertyGrid.Editors;

    public class PropertyGridBaseClass : INotifyPropertyChanged
    {
        #region Layout Properties
        /// <summary>
        /// These backing fields only ever hold whole numbers, because each setter rounds through
        /// Convert.ToInt32.
        /// </summary>
        private double _height;
        private double _width;
        private double _canvasLeft;
        private double _canvasTop;

        [LocalizedCategory("CategoryLayout")]
        [LocalizedDisplayName("PropertyWidth")]
        [LocalizedDescription("DescriptionWidth")]
        public double Width { get { return _width; } set { _width = Convert.ToInt32(value); } }

        [LocalizedCategory("CategoryLayout")]
        [LocalizedDisplayName("PropertyHeight")]
        [LocalizedDescription("DescriptionHeight")]
        public double Height { get { return _height; } set { _height = Convert.ToInt32(value); } }

        [LocalizedCategory("CategoryLayout")]
        [LocalizedDisplayName("PropertyZIndex")]
        [LocalizedDescription("DescriptionZIndex")]
        public int ZIndex { get; set; }

        [LocalizedCategory("CateogryCommon")]
        [LocalizedDisplayName("PropertyName")]
        [ReadOnly(true)]
        [LocalizedDescription("DescriptionName")]
        public string Name { get; set; }

        [LocalizedCategory("CategoryLayout")]
        [LocalizedDisplayName("PropertyXCoordinate")]
        [LocalizedDescription("DescriptionXCoordinate")]
        public double CanvasLeft { get { return _canvasLeft; } set { _canvasLeft = Convert.ToInt32(value); } }

        [LocalizedCategory("CategoryLayout")]
        [LocalizedDisplayName("PropertyYCoordinate")]
        [LocalizedDescription("DescriptionYCoordinate")]
        public double CanvasTop { get { return _canvasTop; } set { _canvasTop = Convert.ToInt32(value); } }


        #endregion

        #region Appearance properties
        [LocalizedCategory("CategoryBrush")]
        [LocalizedDisplayName("PropertyBorder")]
        [LocalizedDescription("DescriptionBorder")]
        [Browsable(true)]
        public Color BorderBrush { get; set; }
        #endregion

        #region Interface Members

        /// <summary>
        /// Derived templates declare an event with the same name. This one is raised only through
        /// the base OnTemplatePropertyChanged, or through a reference typed as this class.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This method is called when a property in the template has
        /// changed.
        /// </summary>
        /// <param name="name">Name of Property that changed</param>
        public void OnTemplatePropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
