// Stand-in for MahApps.Metro: MetroWindow is a plain Window; NumericUpDown edits a number in a
// text box, kept at or above Minimum; the typed number reaches Value as it is typed.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }

    /// <summary>
    /// Unlike the MahApps control, this one has no up and down buttons and no Maximum or Interval;
    /// its template is only a text box bound to Value.
    /// </summary>
    public class NumericUpDown : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double?), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null, CoerceValue));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(double), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(double.MinValue, (d, e) => d.CoerceValue(ValueProperty)));

        static NumericUpDown()
        {
            var box = new FrameworkElementFactory(typeof(TextBox));
            box.SetBinding(TextBox.TextProperty, new Binding("Value")
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                TargetNullValue = string.Empty
            });
            TemplateProperty.OverrideMetadata(typeof(NumericUpDown),
                new FrameworkPropertyMetadata(new ControlTemplate(typeof(NumericUpDown)) { VisualTree = box }));
        }

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        private static object CoerceValue(DependencyObject d, object value)
        {
            var min = ((NumericUpDown)d).Minimum;
            var number = (double?)value;
            return number.HasValue && number.Value < min ? min : value;
        }
    }
}
