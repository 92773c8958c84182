// Stand-in for Xceed.Wpf.Toolkit's PropertyGrid: lists the selected object's browsable properties
// by category (TypeDescriptor), one row each with its display name and an editor: the ITypeEditor
// of its EditorAttribute, a combo box of its ItemsSourceAttribute's values, else a text box that
// converts through the property's TypeConverter. Each row's Value is bound to the property; a
// change raises PropertyValueChanged from the row, bubbling to the grid.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
using ItemCollection = Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection;

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    public delegate void PropertyValueChangedEventHandler(object sender, PropertyValueChangedEventArgs e);

    public class PropertyValueChangedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// The stub carries no old value. The toolkit's PropertyValueChangedEventArgs also has
        /// OldValue.
        /// </summary>
        public PropertyValueChangedEventArgs(RoutedEvent routedEvent, object source, object newValue)
            : base(routedEvent, source)
        {
            NewValue = newValue;
        }

        public object NewValue { get; private set; }
    }

    public class PropertyGrid : Control
    {
        public static readonly RoutedEvent PropertyValueChangedEvent = EventManager.RegisterRoutedEvent(
            "PropertyValueChanged", RoutingStrategy.Bubble, typeof(PropertyValueChangedEventHandler), typeof(PropertyGrid));

        private readonly ScrollViewer view = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        private object selectedObject;

        public PropertyGrid()
        {
            AddVisualChild(view);
        }

        public event PropertyValueChangedEventHandler PropertyValueChanged
        {
            add { AddHandler(PropertyValueChangedEvent, value); }
            remove { RemoveHandler(PropertyValueChangedEvent, value); }
        }

        /// <summary>
        /// This is a plain CLR property here, so it cannot be a binding target. In the toolkit,
        /// SelectedObject is a dependency property.
        /// </summary>
        public object SelectedObject
        {
            get { return selectedObject; }
            set
            {
                selectedObject = value;
                // Only the category expanders are built. The toolkit's grid also shows a search
                // box, sort buttons and a description panel by default.
                var panel = new StackPanel();
                if (value != null)
                {
                    var groups = TypeDescriptor.GetProperties(value).Cast<PropertyDescriptor>()
                        .Where(p => p.IsBrowsable).GroupBy(p => p.Category);
                    foreach (var group in groups)
                    {
                        var rows = new StackPanel();
                        foreach (var descriptor in group)
                            rows.Children.Add(new PropertyItem(value, descriptor));
                        panel.Children.Add(new Expander { Header = group.Key, IsExpanded = true, Content = rows });
                    }
                }
                view.Content = panel;
            }
        }

        protected override int VisualChildrenCount { get { return 1; } }

        protected override Visual GetVisualChild(int index) { return view; }

        protected override Size MeasureOverride(Size constraint)
        {
            view.Measure(constraint);
            return view.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            view.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }
    }

    public class PropertyItemBase : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(object), typeof(PropertyItemBase), new FrameworkPropertyMetadata(null, OnValueChanged));

        internal UIElement row;
        internal bool filled;

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string DisplayName { get; internal set; }

        public bool IsReadOnly { get; internal set; }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = (PropertyItemBase)d;
            if (item.filled)
                item.RaiseEvent(new PropertyValueChangedEventArgs(PropertyGrid.PropertyValueChangedEvent, item, e.NewValue));
        }

        protected override int VisualChildrenCount { get { return row == null ? 0 : 1; } }

        protected override Visual GetVisualChild(int index) { return row; }

        protected override Size MeasureOverride(Size constraint)
        {
            if (row == null) return new Size();
            row.Measure(constraint);
            return row.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            if (row != null) row.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }
    }

    public class CustomPropertyItem : PropertyItemBase
    {
    }

    public class PropertyItem : CustomPropertyItem
    {
        internal PropertyItem(object instance, PropertyDescriptor descriptor)
        {
            PropertyDescriptor = descriptor;
            DisplayName = descriptor.DisplayName;
            IsReadOnly = descriptor.IsReadOnly;
            BindingOperations.SetBinding(this, ValueProperty, new Binding(descriptor.Name)
            {
                Source = instance,
                Mode = IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay,
                ValidatesOnExceptions = true
            });

            FrameworkElement editor;
            var editorAttribute = descriptor.Attributes.OfType<EditorAttribute>().FirstOrDefault();
            var itemsSource = descriptor.Attributes.OfType<ItemsSourceAttribute>().FirstOrDefault();
            if (editorAttribute != null)
            {
                var typeEditor = (ITypeEditor)Activator.CreateInstance(Type.GetType(editorAttribute.EditorTypeName, true));
                editor = typeEditor.ResolveEditor(this);
            }
            else if (itemsSource != null)
            {
                // Each value is listed as it stands. In the toolkit, ItemCollection holds Item
                // entries that each have a DisplayName and a Value.
                var values = ((IItemsSource)Activator.CreateInstance(itemsSource.Type)).GetValues();
                var combo = new ComboBox { ItemsSource = values, IsEnabled = !IsReadOnly };
                combo.SetBinding(ComboBox.SelectedItemProperty, new Binding("Value")
                {
                    Source = this,
                    Mode = IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay,
                    Converter = new ChoiceConverter(values, descriptor)
                });
                editor = combo;
            }
            else
            {
                var box = new TextBox { IsReadOnly = IsReadOnly };
                box.SetBinding(TextBox.TextProperty, new Binding("Value")
                {
                    Source = this,
                    Mode = IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay,
                    Converter = new TextConverter(descriptor),
                    ValidatesOnExceptions = true
                });
                editor = box;
            }

            // The description appears only as a tooltip. The toolkit shows it in the summary panel
            // below the grid.
            var caption = new TextBlock { Text = DisplayName, Width = 130, ToolTip = descriptor.Description };
            DockPanel.SetDock(caption, Dock.Left);
            var panel = new DockPanel { Margin = new Thickness(2) };
            panel.Children.Add(caption);
            panel.Children.Add(editor);
            row = panel;
            AddVisualChild(row);
            filled = true;
        }

        public PropertyDescriptor PropertyDescriptor { get; private set; }

        /// <summary>Text of the value through the property's TypeConverter, and back.</summary>
        private class TextConverter : IValueConverter
        {
            private readonly PropertyDescriptor descriptor;

            public TextConverter(PropertyDescriptor descriptor) { this.descriptor = descriptor; }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value == null ? string.Empty : descriptor.Converter.ConvertToString(null, culture, value);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (descriptor.PropertyType.IsAssignableFrom(typeof(string)))
                    return value;
                return descriptor.Converter.ConvertFromString(null, culture, (string)value);
            }
        }

        /// <summary>The listed entry matching the value (itself or its invariant text), and the
        /// chosen entry converted to the property's type.</summary>
        private class ChoiceConverter : IValueConverter
        {
            private readonly ItemCollection values;
            private readonly PropertyDescriptor descriptor;

            public ChoiceConverter(ItemCollection values, PropertyDescriptor descriptor)
            {
                this.values = values;
                this.descriptor = descriptor;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (value == null) return null;
                string text = descriptor.Converter.ConvertToInvariantString(value);
                return values.FirstOrDefault(v => Equals(v, value) || (v is string && (string)v == text));
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (value == null || descriptor.PropertyType.IsInstanceOfType(value))
                    return value;
                return descriptor.Converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
            }
        }
    }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid.Editors
{
    public interface ITypeEditor
    {
        FrameworkElement ResolveEditor(PropertyItem propertyItem);
    }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ItemsSourceAttribute : Attribute
    {
        public ItemsSourceAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; set; }
    }

    public interface IItemsSource
    {
        ItemCollection GetValues();
    }

    /// <summary>The values a property may take, listed in a combo box by their text.</summary>
    public class ItemCollection : System.Collections.Generic.List<object>
    {
    }
}
