/*
 * RichTextBox whose document can be set by data binding: a registered Document property hides the
 * base one and pushes each non-null value into it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace RemoteSW.Views.Controls
{
    public class BindableRichTextBox : RichTextBox
    {
        public static readonly DependencyProperty DocumentProperty =
            DependencyProperty.Register("Document",
             typeof(FlowDocument), typeof(BindableRichTextBox),
             new FrameworkPropertyMetadata(null,
                 new PropertyChangedCallback(OnDocumentChanged)));

        public new FlowDocument Document
        {
            get { return (FlowDocument)GetValue(DocumentProperty); }
            set { SetValue(DocumentProperty, value); }
        }

        public static void OnDocumentChanged(
            DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // A null value is ignored, so the box keeps showing its previous document.
            if (args.NewValue != null)
                ((RichTextBox)obj).Document = (FlowDocument)args.NewValue;
        }
    }
}
