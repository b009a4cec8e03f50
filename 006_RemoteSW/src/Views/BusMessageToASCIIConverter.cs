/*
 * Renders the raw bytes of a captured bus message as a FlowDocument of coloured text runs. It
 * takes the PCI byte array for MultiSense messages and the ZensaVel array otherwise, then emits
 * one Run per byte: printable ASCII in black, carriage return as a green marker, and every other
 * byte as its decimal value in red. A null byte array yields a "(No data)" paragraph, and a value
 * that is not a BusMessageInfo yields an empty document. Conversion back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using RemoteSW.ViewModels;

namespace RemoteSW.Views
{
    [ValueConversion(typeof(BusMessageInfo), typeof(FlowDocument))]
    class BusMessageToASCIIConverter : IValueConverter
    {
        /// <summary>
        /// Methode de convertion du modele vers la vue
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            BusMessageInfo message = value as BusMessageInfo;
            FlowDocument flow = null;

            if (message != null)
            {
                byte[] bytesToConvert;
                // MultiSense messages carry their bytes in PCIMessageBytes; all other messages use
                // ZensaVelMessageBytes.
                if (message.IsMultiSenseMessage)
                {
                    bytesToConvert = message.PCIMessageBytes;
                }
                else
                {
                    bytesToConvert = message.ZensaVelMessageBytes;
                }

                Paragraph paragraph = new Paragraph();

                if (bytesToConvert != null)
                {
                    foreach (byte currentByte in bytesToConvert)
                    {
                        string asciiRepresentation = "";
                        char asciiChar = (char)currentByte;
                        Run run = new Run();
                        Color asciiColor;

                        // Only 0x20 to 0x7E is shown as the character itself; control codes, 0x7F
                        // and bytes of 0x80 and above fall through to the branches below.
                        if ((asciiChar >= 0x20) && (asciiChar < 0x7F))
                        {
                            asciiRepresentation = asciiChar.ToString();
                            asciiColor = Colors.Black;
                        }
                        else if (asciiChar == 0x0D)
                        {
                            asciiRepresentation = "<CR>";
                            asciiColor = Colors.Green;
                        }
                        else
                        {
                            // Concatenating the byte writes its decimal value, so 0x0A shows as
                            // "<10>" and 0xFF as "<255>".
                            asciiRepresentation = "<" + currentByte + ">";
                            asciiColor = Colors.Red;
                        }

                        run.Text = asciiRepresentation;
                        // Each byte gets its own Run and brush so that colours can change from one
                        // character to the next.
                        run.Foreground = new SolidColorBrush(asciiColor);
                        paragraph.Inlines.Add(run);
                    }
                }
                else
                {
                    paragraph.Inlines.Add(new Run("(No data)"));
                }

                flow = new FlowDocument(paragraph);
            }
            else
            {
                // A null input or a value of another type gives an empty document rather than
                // null.
                flow = new FlowDocument();
            }
            return flow;
        }

        /// <summary>
        /// Non utilise
        /// </summary>
        /// <exception cref="System.NotSupportedException"></exception>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
