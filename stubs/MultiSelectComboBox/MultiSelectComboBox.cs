// Stand-in for the MultiSelectComboBox control: a button showing the ticked names opens a list
// with one check box per entry of ItemsSource; SelectedItems holds the ticked entries and Text
// their names, both set anew on every tick.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace MultiSelectComboBox
{
    public class MultiSelectComboBox : UserControl
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(Dictionary<string, object>), typeof(MultiSelectComboBox),
            new FrameworkPropertyMetadata(null, OnListChanged));

        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(
            "SelectedItems", typeof(Dictionary<string, object>), typeof(MultiSelectComboBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnListChanged));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(MultiSelectComboBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private readonly ToggleButton header = new ToggleButton { HorizontalContentAlignment = HorizontalAlignment.Left };
        private readonly StackPanel list = new StackPanel();
        private bool ticking;

        public MultiSelectComboBox()
        {
            var popup = new Popup
            {
                PlacementTarget = header,
                StaysOpen = false,
                Child = new Border
                {
                    Background = SystemColors.WindowBrush,
                    BorderBrush = SystemColors.ActiveBorderBrush,
                    BorderThickness = new Thickness(1),
                    Child = new ScrollViewer { MaxHeight = 300, Content = list }
                }
            };
            popup.SetBinding(Popup.IsOpenProperty, new Binding("IsChecked") { Source = header, Mode = BindingMode.TwoWay });
            popup.SetBinding(FrameworkElement.MinWidthProperty, new Binding("ActualWidth") { Source = header });
            var grid = new Grid();
            grid.Children.Add(header);
            grid.Children.Add(popup);
            Content = grid;
        }

        public Dictionary<string, object> ItemsSource
        {
            get { return (Dictionary<string, object>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public Dictionary<string, object> SelectedItems
        {
            get { return (Dictionary<string, object>)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private static void OnListChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (MultiSelectComboBox)d;
            if (!box.ticking)
                box.Fill();
        }

        /// <summary>One check box per entry, ticked when SelectedItems holds its key.</summary>
        private void Fill()
        {
            list.Children.Clear();
            var selected = SelectedItems;
            if (ItemsSource != null)
            {
                foreach (var entry in ItemsSource)
                {
                    var check = new CheckBox { Content = entry.Key, Tag = entry, Margin = new Thickness(2) };
                    check.IsChecked = selected != null && selected.ContainsKey(entry.Key);
                    check.Checked += OnTicked;
                    check.Unchecked += OnTicked;
                    list.Children.Add(check);
                }
            }
            header.Content = selected == null ? string.Empty : string.Join(", ", selected.Keys);
        }

        private void OnTicked(object sender, RoutedEventArgs e)
        {
            var selected = new Dictionary<string, object>();
            foreach (var check in list.Children.OfType<CheckBox>().Where(c => c.IsChecked == true))
            {
                var entry = (KeyValuePair<string, object>)check.Tag;
                selected[entry.Key] = entry.Value;
            }
            ticking = true;
            SetCurrentValue(SelectedItemsProperty, selected);
            ticking = false;
            var text = string.Join(", ", selected.Keys);
            header.Content = text;
            SetCurrentValue(TextProperty, text);
        }
    }
}
