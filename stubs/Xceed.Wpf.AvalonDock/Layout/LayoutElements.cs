/*
 * Stand-in for Xceed.Wpf.AvalonDock.Layout (the package is not served): plain WPF hosts for the
 * layout elements PipeCAD uses. LayoutRoot shows one child, LayoutDocumentPaneGroup lays its panes
 * side by side, LayoutDocumentPane is a tab control of LayoutDocuments, and a LayoutDocument is a
 * tab that can float in a window of its own and be closed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public class LayoutRoot : Decorator
    {
    }

    public class LayoutDocumentPaneGroup : UniformGrid
    {
        public LayoutDocumentPaneGroup()
        {
            Rows = 1;
        }
    }

    [ContentProperty("Children")]
    public class LayoutDocumentPane : TabControl
    {
        public ItemCollection Children
        {
            get { return Items; }
        }
    }

    public class LayoutDocument : TabItem
    {
        private Window _window;

        public event EventHandler<CancelEventArgs> Closing;

        public string Title
        {
            get { return Header as string; }
            set { Header = value; }
        }

        public double FloatingWidth { get; set; }
        public double FloatingHeight { get; set; }
        public double FloatingLeft { get; set; }
        public double FloatingTop { get; set; }

        public bool IsFloating
        {
            get { return _window != null; }
        }

        public bool IsActive
        {
            get { return IsFloating ? _window.IsActive : IsSelected; }
        }

        /// <summary>Shows the content in a window of its own, at the Floating* place and size; the tab is hidden meanwhile.</summary>
        public void Float()
        {
            if (_window != null)
                return;
            object content = Content;
            Content = null;
            _window = new Window
            {
                Title = Title, Content = content, ShowInTaskbar = false,
                Width = FloatingWidth, Height = FloatingHeight, Left = FloatingLeft, Top = FloatingTop,
                WindowStartupLocation = WindowStartupLocation.Manual,
                Owner = Window.GetWindow(this) ?? Application.Current?.MainWindow
            };
            _window.Closing += Window_Closing;
            Visibility = Visibility.Collapsed;
            _window.Show();
        }

        /// <summary>Raises Closing and, unless it is cancelled, takes the document out of its pane.</summary>
        public void Close()
        {
            CancelEventArgs e = new CancelEventArgs();
            if (Closing != null)
                Closing(this, e);
            if (!e.Cancel)
                Remove(true);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (_window == null)
                return;
            if (Closing != null)
                Closing(this, e);
            if (!e.Cancel)
                Remove(false);
        }

        private void Remove(bool closeWindow)
        {
            if (_window != null)
            {
                Window window = _window;
                _window = null;
                object content = window.Content;
                window.Content = null;
                Content = content;
                if (closeWindow)
                    window.Close();
            }
            Visibility = Visibility.Visible;
            ItemsControl pane = Parent as ItemsControl;
            if (pane != null)
                pane.Items.Remove(this);
        }
    }
}
