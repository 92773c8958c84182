// Stand-in for Xceed.Wpf.Toolkit's DateTimePicker: the date and time are typed in a text box
// (short date and time of the control's language); an empty box is no value.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit.PropertyGrid")]

namespace Xceed.Wpf.Toolkit
{
    public class DateTimePicker : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(DateTime?), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        static DateTimePicker()
        {
            // This stub offers only a text box. The toolkit's DateTimePicker also has a drop-down
            // calendar and a time picker.
            var box = new FrameworkElementFactory(typeof(TextBox));
            box.SetBinding(TextBox.TextProperty, new Binding("Value")
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Mode = BindingMode.TwoWay,
                StringFormat = "g",
                TargetNullValue = string.Empty,
                ValidatesOnExceptions = true
            });
            TemplateProperty.OverrideMetadata(typeof(DateTimePicker),
                new FrameworkPropertyMetadata(new ControlTemplate(typeof(DateTimePicker)) { VisualTree = box }));
        }

        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }
}
