/*
 * Holds the PropertyGrid settings of an image element: a Source picked from stored resource names,
 * a Stretch mode, and the layout and border fields inherited from PropertyGridBaseClass. The grid
 * builds the Source editor through the nested ResourceEditor. That editor is a combo box filled
 * with image resource names and bound to the grid item's Value. Next to it is a button that opens
 * the resource form; a resource saved there is added to the list and selected. StretchItemsSource
 * supplies the Stretch choices as names.
 */
namespace EvdeLor.GUI.ControlTemplates
{
    using System.Collections.Generic;
    using System.Windows.Media;
    using System.ComponentModel;
    using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
    using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
    using System.Windows.Data;
    using System.Windows;
    using System.Windows.Controls;
    using EvdeLor.BAL.Model;
    using EvdeLor.GUI.Forms;
    using EvdeLor.GUI.Properties;
    using EvdeLor.GUI.ViewModel.Resource;
    using EvdeLor.BAL.Managers;
    using EvdeLor.GUI.Utils;
    using ItemCollection = Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection;

    public class ImageTemplate : PropertyGridBaseClass, INotifyPropertyChanged
    {
        #region Miscellaneous properties
        [LocalizedCategory("CategoryMiscellaneous")]
        [LocalizedDisplayName("PropertySource")]
        [LocalizedDescription("DescriptionSource")]
        [Editor(typeof(ResourceEditor), typeof(ResourceEditor))]
        public string Source { get; set; }

        [LocalizedCategory("CategoryMiscellaneous")]
        [LocalizedDisplayName("PropertyStretch")]
        [LocalizedDescription("DescriptionStretch")]
        [ItemsSource(typeof(StretchItemsSource))]
        public System.Windows.Media.Stretch Stretch { get; set; }
        #endregion

        #region Interface Members

        /// <summary>
        /// Hides the base class's event of the same name. Because this class restates
        /// INotifyPropertyChanged, interface subscribers get this event, while the base
        /// OnTemplatePropertyChanged raises the other one.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The auto-properties never call this, so code that changes a value must raise the
        /// notification itself.
        /// </summary>
        public void OnTemplatePropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #endregion

        #region Editors
        public class ResourceEditor : ITypeEditor
        {
            /// <summary>
            /// Replaced on each ResolveEditor call. bt_Click uses it, so clicks always act on the
            /// combo box built most recently by this editor instance.
            /// </summary>
            private ComboBox cbSource;

            public System.Windows.FrameworkElement ResolveEditor(Xceed.Wpf.Toolkit.PropertyGrid.PropertyItem propertyItem)
            {
                // With LastChildFill the last child added, the combo box, takes the width left
                // over by the right-docked button. Adding them in the other order would stretch
                // the button instead.
                DockPanel container = new DockPanel();
                container.LastChildFill = true;

                Button bt = new Button();
                bt.Content = Properties.Resource.ButtonNew;
                bt.Click += new RoutedEventHandler(bt_Click);
                DockPanel.SetDock(bt, Dock.Right);

                container.Children.Add(bt);

                cbSource = new ComboBox();
                ResourceManager manager = new ResourceManager();
                // The manager is queried with the enum name obtained from the localized TextImage
                // string, so only resources of that type are listed.
                string resourceType = EnumsHelper.getResourceTypesStringToEnum(Properties.Resource.TextImage).ToString();
                System.Collections.Generic.IList<string> images = manager.SelectResourceNameForLayout(resourceType);
                foreach (string image in images)
                {
                    cbSource.Items.Add(image);
                }

                container.Children.Add(cbSource);

                // Binds the selection to the grid item's Value. A read-only item gets OneWay, so
                // its value is shown but a new selection is not written back.
                Binding binding = new Binding("Value");
                binding.Source = propertyItem;
                binding.ValidatesOnExceptions = true;
                binding.ValidatesOnDataErrors = true;
                binding.Mode = propertyItem.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay;
                BindingOperations.SetBinding(cbSource, ComboBox.SelectedItemProperty, binding);

                return container;
            }

            /// <summary>
            /// Opens the resource form on an empty ResourceModel in edit mode. If the user
            /// confirms, the new name is added to the combo box, selected, and pushed to the bound
            /// Value.
            /// </summary>
            void bt_Click(object sender, RoutedEventArgs e)
            {
                wResource wfResource = new wResource();
                ResourceViewModel viewModelResource = new ResourceViewModel(wfResource);
                viewModelResource.FormTitle = Properties.Resource.FormAddResource;
                ResourceModel modelResource = new ResourceModel();
                viewModelResource.Init();
                viewModelResource.ViewMode = ResourceViewModel.Mode.Edit;
                viewModelResource.ResourceModel = modelResource;

                wfResource.DataContext = viewModelResource;
                viewModelResource.OpenView(null);
                // DialogResult is a nullable bool. Cancelling or closing gives false or null and
                // leaves the list unchanged.
                if (viewModelResource.DialogResult == true)
                {
                    cbSource.Items.Add(modelResource.ResourceName);
                    cbSource.SelectedItem = modelResource.ResourceName;
                    cbSource.GetBindingExpression(ComboBox.SelectedItemProperty).UpdateSource();
                }
            }
        }

        public class StretchItemsSource : IItemsSource
        {
            /// <summary>
            /// Returns the four Stretch member names as strings, in a fixed order, for the grid's
            /// drop-down.
            /// </summary>
            public ItemCollection GetValues()
            {
                ItemCollection items = new ItemCollection();

                items.Add("Fill");
                items.Add("None");
                items.Add("Uniform");
                items.Add("UniformToFill");
                return items;
            }
        }
        #endregion
    }
}
