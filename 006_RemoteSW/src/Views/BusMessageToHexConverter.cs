/*
 * Converts a BusMessageInfo into a FlowDocument holding one paragraph of its bytes as hex, for
 * display in a rich-text view. Binding is one-way only, since ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using RemoteSW.ViewModels;

namespace RemoteSW.Views
{
    [ValueConversion(typeof(BusMessageInfo), typeof(FlowDocument))]
    internal class BusMessageToHexConverter : IValueConverter
    {
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            var busMessageInfo = value as BusMessageInfo;
            FlowDocument fd    = null;
            if ( busMessageInfo != null )
            {
                byte[] messageInBytes;
                if ( busMessageInfo.IsMultiSenseMessage )
                {
                    messageInBytes = busMessageInfo.PCIMessageBytes;
                }
                else
                {
                    messageInBytes = busMessageInfo.ZensaVelMessageBytes;
                }

                Paragraph paragraph = new Paragraph();

                // A null byte array yields the "(No data)" placeholder, while an empty array
                // yields an empty paragraph.
                if ( messageInBytes != null )
                {
                    foreach ( byte b in messageInBytes )
                    {
                        // Each byte becomes its own Run of two uppercase hex digits plus a space,
                        // so the bytes 10 and 255 show as "0A FF ".
                        paragraph.Inlines.Add( new Run( string.Format( "{0:X2} ", b ) ) );
                    }
                }
                else
                {
                    paragraph.Inlines.Add( new Run( "(No data)" ) );
                }

                fd = new FlowDocument( paragraph );
            }
            else
            {
                // A null value or any other type gives an empty document rather than null, so the
                // view is cleared.
                fd = new FlowDocument();
            }
            return fd;
        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            throw new NotImplementedException();
        }
    }
}
