/*
 * Stand-in for Xceed.Wpf.Toolkit's ColorPicker (the package is not served): a drop-down of the
 * named WPF colours, each shown on its own colour, whose SelectedColor follows the choice. A colour
 * set from code that has no name is added to the list.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// This stub derives from ComboBox, so Items, SelectedItem and the selection events exist on
    /// it; Xceed's ColorPicker derives from Control and has none of these.
    /// </summary>
    public class ColorPicker : ComboBox
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor", typeof(Color), typeof(ColorPicker),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        public ColorPicker()
        {
            foreach (PropertyInfo property in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
                AddItem((Color)property.GetValue(null), property.Name);
            SelectItem(SelectedColor);
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            ComboBoxItem item = SelectedItem as ComboBoxItem;
            if (item != null)
                SelectedColor = (Color)item.Tag;
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ColorPicker)d).SelectItem((Color)e.NewValue);
        }

        private void SelectItem(Color color)
        {
            ComboBoxItem selected = SelectedItem as ComboBoxItem;
            if (selected != null && (Color)selected.Tag == color)
                return;
            foreach (ComboBoxItem item in Items)
            {
                if ((Color)item.Tag == color)
                {
                    SelectedItem = item;
                    return;
                }
            }
            SelectedItem = AddItem(color, color.ToString());
        }

        private ComboBoxItem AddItem(Color color, string name)
        {
            ComboBoxItem item = new ComboBoxItem { Content = name, Tag = color, Background = new SolidColorBrush(color) };
            Items.Add(item);
            return item;
        }
    }
}
