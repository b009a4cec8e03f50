/*
 * One field of a decoded bus message for the bus viewer's tree: its label, its value when it has
 * one, and the span of message positions it covers (start and length, shifted by offset when the
 * message sits inside a wrapper). Subfields hold the fields it is made of.
 */
using System.Collections.ObjectModel;

namespace RemoteSW.Views
{
    public class FieldTreeNode
    {
        public string Name { get; private set; }
        public string Value { get; private set; }
        public int StartIndex { get; private set; }
        public int Length { get; private set; }
        public int Offset { get; private set; }
        public ObservableCollection<FieldTreeNode> Subfields { get; private set; }

        public FieldTreeNode(string name, int startIndex, int length, int offset)
            : this(name, null, startIndex, length, offset)
        {
        }

        public FieldTreeNode(string name, string value, int startIndex, int length, int offset)
        {
            Name = name;
            Value = value;
            StartIndex = startIndex;
            Length = length;
            Offset = offset;
            Subfields = new ObservableCollection<FieldTreeNode>();
        }
    }
}
