/*
 * Multisense chart record that adds nothing and builds no timestamps.
 */
namespace ZensaVel
{
    public class DateTimeChartRecord : MultisenseChartRecord
    {
        public DateTimeChartRecord() { }
    }
}
