/*
 * Stand-in for CustomDXF's text style (the library is not served): the name of a STYLE table entry
 * and the font it names. Shape (.shx) fonts can't be drawn by WPF; their name is kept, and WPF falls
 * back to its default font for it.
 */
using System;

namespace CustomDXF
{
    [Serializable]
    public class TextStyle
    {
        public static readonly TextStyle Default = new TextStyle("Standard", "Arial");

        public TextStyle(string name, string fontName)
        {
            Name = name;
            FontName = fontName;
        }

        public string Name { get; private set; }
        public string FontName { get; private set; }
    }
}
