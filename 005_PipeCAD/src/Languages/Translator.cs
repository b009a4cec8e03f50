using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Controls;

using PipeCAD.Core;
using PipeCAD.Misc;

namespace PipeCAD.Languages
{
    /// <summary>
    /// Strings of the selected language (the LangResources tables) and the units that go with it:
    /// a US language shows distances in feet, sizes in inches (as fractions), temperatures in
    /// Fahrenheit and flows in cubic feet per minute; the others use metres, millimetres, Celsius
    /// and litres per minute. Values in a layout are kept in the units of the language.
    /// </summary>
    public class Translator : INotifyPropertyChanged
    {
        private const double FeetPerMetre = 3.2808399;
        private const double InchesPerMillimetre = 0.0393700787;
        private const double CubicFeetPerLitre = 0.0353146667;
        private const int FractionDenominator = 64;
        private const string DefaultHelpFile = "PipeCAD.chm";

        private static Translator _singleton;
        private DictionaryFile _current;

        public static Translator Singleton
        {
            get
            {
                if (_singleton == null)
                {
                    _singleton = new Translator();
                }
                return _singleton;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public List<DictionaryFile> DictionaryList { get; private set; }

        /// <summary>
        /// Loads the language tables and selects the language stored in the settings (its index in DictionaryList).
        /// </summary>
        public Translator()
        {
            _singleton = this;
            DictionaryList = new List<DictionaryFile>
            {
                new DictionaryFile("English", LangResources.English.ResourceManager),
                new DictionaryFile("English_US", LangResources.English_US.ResourceManager),
                new DictionaryFile("Chinese", LangResources.Chinese.ResourceManager),
                new DictionaryFile("Dutch", LangResources.Dutch.ResourceManager),
                new DictionaryFile("French", LangResources.French.ResourceManager),
                new DictionaryFile("German", LangResources.German.ResourceManager),
                new DictionaryFile("Italian", LangResources.Italian.ResourceManager),
                new DictionaryFile("Norwegian", LangResources.Norwegian.ResourceManager),
                new DictionaryFile("Polish", LangResources.Polish.ResourceManager),
                new DictionaryFile("Portuguese", LangResources.Portuguese.ResourceManager),
                new DictionaryFile("Spanish", LangResources.Spainsh.ResourceManager),
                new DictionaryFile("Swedish", LangResources.Swedish.ResourceManager)
            };

            int index;
            int.TryParse(XmlReader.Singleton.GetData(XmlReader.Title.APP_SETTINGS, XmlReader.Node.LANGUAGE, "0"), out index);
            _current = DictionaryList[(index >= 0 && index < DictionaryList.Count) ? index : 0];
        }

        #region Language

        /// <summary>
        /// Name of the selected language. Setting it switches the tables and tells the windows to update their strings.
        /// </summary>
        public string CurrentLanguage
        {
            get { return _current.Language; }
            set
            {
                DictionaryFile file = DictionaryList.Find(s => s.Language == value);
                if (file != null)
                {
                    _current = file;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("CurrentLanguage"));
                    }
                }
            }
        }

        public bool IsUSLanguage
        {
            get { return _current.IsUSLanguage; }
        }

        public bool IsEN54Language
        {
            get { return _current.IsEN54Language; }
        }

        /// <summary>
        /// Returns the string of the selected language, or the given default when the table has none.
        /// </summary>
        public static string GetString(string key, string defaultValue)
        {
            string text = Singleton._current.Table.GetString(key);
            return string.IsNullOrEmpty(text) ? defaultValue : text;
        }

        /// <summary>
        /// Opens the help file of the language (AAB_HELPFILE, beside the program), at the given topic if any.
        /// </summary>
        public static void ShowHelp(string topic = null)
        {
            try
            {
                string folder = AppDomain.CurrentDomain.BaseDirectory;
                string helpFile = Path.Combine(folder, GetString("AAB_HELPFILE", DefaultHelpFile).TrimStart('\\', '/'));
                if (!File.Exists(helpFile))
                {
                    helpFile = Path.Combine(folder, DefaultHelpFile);
                }

                if (string.IsNullOrEmpty(topic))
                {
                    Process.Start(new ProcessStartInfo(helpFile) { UseShellExecute = true });
                }
                else
                {
                    Process.Start(new ProcessStartInfo("hh.exe", "\"" + helpFile + "::" + topic + "\"") { UseShellExecute = true });
                }
            }
            catch
            {
            }
        }

        #endregion

        #region Parsing

        /// <summary>
        /// Reads the number in the text box, rounded to the given number of decimals.
        /// On bad input shows the error, selects the text box and returns false.
        /// </summary>
        public bool ParseTextBox(ref double value, TextBox textBox, ErrorMsg.ErrorType error, int decimals = 15)
        {
            double parsed;
            if (!TryParse(textBox.Text, out parsed))
            {
                ErrorMsg.ShowError(error);
                textBox.Focus();
                textBox.SelectAll();
                return false;
            }
            value = Math.Round(parsed, decimals);
            return true;
        }

        /// <summary>
        /// Reads a value of the given kind: a distance has the precision of a coordinate (a tenth).
        /// </summary>
        public bool ParseTextBox(ref double value, TextBox textBox, ErrorMsg.ErrorType error, UnitTypeConversion type)
        {
            return ParseTextBox(ref value, textBox, error, 1);
        }

        /// <summary>
        /// Reads a number whatever the decimal separator ('.' or ','); a fraction of inches such as "1 19/64" too. Returns 0 if there is none.
        /// </summary>
        public double DoubleParse(string text)
        {
            double value;
            return TryParse(text, out value) ? value : 0;
        }

        /// <summary>
        /// Reads a whole number; returns 0 if there is none.
        /// </summary>
        public int IntParse(string text)
        {
            int value;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private static bool TryParse(string text, out double value)
        {
            value = 0;
            if (text == null)
            {
                return false;
            }
            text = text.Trim().Replace(',', '.');
            Match fraction = Regex.Match(text, @"^([-+]?)(?:(\d+)\s+)?(\d+)/(\d+)$");
            if (fraction.Success)
            {
                double denominator = double.Parse(fraction.Groups[4].Value, CultureInfo.InvariantCulture);
                if (denominator == 0)
                {
                    return false;
                }
                double whole = fraction.Groups[2].Success ? double.Parse(fraction.Groups[2].Value, CultureInfo.InvariantCulture) : 0;
                value = whole + double.Parse(fraction.Groups[3].Value, CultureInfo.InvariantCulture) / denominator;
                if (fraction.Groups[1].Value == "-")
                {
                    value = -value;
                }
                return true;
            }
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && double.IsFinite(value);
        }

        /// <summary>
        /// Writes inches as a whole number and a fraction, to the nearest 1/64: 1.298 gives "1 19/64".
        /// </summary>
        public string DoubleToFraction(double value)
        {
            long sixtyFourths = (long)Math.Round(Math.Abs(value) * FractionDenominator);
            long whole = sixtyFourths / FractionDenominator;
            long numerator = sixtyFourths % FractionDenominator;
            long denominator = FractionDenominator;
            while (numerator != 0 && numerator % 2 == 0)
            {
                numerator /= 2;
                denominator /= 2;
            }

            string text;
            if (numerator == 0)
            {
                text = whole.ToString(CultureInfo.InvariantCulture);
            }
            else if (whole == 0)
            {
                text = numerator + "/" + denominator;
            }
            else
            {
                text = whole + " " + numerator + "/" + denominator;
            }
            return (value < 0 && sixtyFourths != 0) ? "-" + text : text;
        }

        #endregion

        #region Units

        /// <summary>A distance of the layout (feet in a US language) in metres.</summary>
        public double Convert2Meters(double value, int decimals)
        {
            return Math.Round(IsUSLanguage ? value / FeetPerMetre : value, decimals);
        }

        /// <summary>A distance in metres in the units of the layout (feet in a US language).</summary>
        public double Convert2Feet(double value, UnitTypeConversion type = UnitTypeConversion.DIST)
        {
            return IsUSLanguage ? value * FeetPerMetre : value;
        }

        /// <summary>A size of the layout (inches in a US language) in millimetres.</summary>
        public double Convert2Millimeters(double value, int decimals)
        {
            return Math.Round(IsUSLanguage ? value / InchesPerMillimetre : value, decimals);
        }

        /// <summary>A size in millimetres in the units of the layout (inches in a US language).</summary>
        public double Convert2Inches(double value, int decimals)
        {
            return Math.Round(IsUSLanguage ? value * InchesPerMillimetre : value, decimals);
        }

        /// <summary>A temperature in degrees Celsius as shown (Fahrenheit in a US language).</summary>
        public double Convert2Fahrenheit(double value, int decimals)
        {
            return Math.Round(IsUSLanguage ? value * 9 / 5 + 32 : value, decimals);
        }

        /// <summary>A temperature as shown (Fahrenheit in a US language) in degrees Celsius.</summary>
        public double Convert2Degrees(double value, int decimals)
        {
            return Math.Round(IsUSLanguage ? (value - 32) * 5 / 9 : value, decimals);
        }

        /// <summary>A flow in litres per minute as shown: cubic feet per minute in a US language.</summary>
        public string Convert2CubicFoot(double value)
        {
            return IsUSLanguage ? (value * CubicFeetPerLitre).ToString("0.00") : value.ToString("0.0");
        }

        /// <summary>
        /// A position read from a layout file, turned into the units of the program when the file's units differ.
        /// </summary>
        public Coordinate TranslateCoordinate(double x, double y, double z, Save.ConvertUnits convert)
        {
            double factor = 1;
            if (convert == Save.ConvertUnits.CONVERT_2_METRIC)
            {
                factor = 1 / FeetPerMetre;
            }
            else if (convert == Save.ConvertUnits.CONVERT_2_IMPERIAL)
            {
                factor = FeetPerMetre;
            }
            return new Coordinate(x * factor, y * factor, z * factor);
        }

        #endregion
    }
}
