/*
 * Pairs a display string with any value object; ToString returns only the string.
 */
namespace PipeCAD.Core
{
	public class ComboboxItem
	{
		public string Text { get; set; }
		public object Value { get; set; }

		public override string ToString()
		{
			// Returns null if Text was never set.
			return Text;
		}
	}
}
