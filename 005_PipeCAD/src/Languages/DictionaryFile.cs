using System.Resources;

namespace PipeCAD.Languages
{
    /// <summary>
    /// One language table of the Translator (a LangResources class) and the flags it carries.
    /// </summary>
    public class DictionaryFile
    {
        internal ResourceManager Table { get; private set; }

        /// <summary>Name of the language, as the table gives it in AAA_LANGUAGE.</summary>
        public string Language { get; private set; }

        /// <summary>The language shows US units: feet, inches, Fahrenheit and cubic feet.</summary>
        public bool IsUSLanguage { get; private set; }

        /// <summary>The results are classified after EN 54-20.</summary>
        internal bool IsEN54Language { get; private set; }

        internal DictionaryFile(string name, ResourceManager table)
        {
            Table = table;
            Language = table.GetString("AAA_LANGUAGE") ?? name;
            IsUSLanguage = IsTrue(table.GetString("AUX_IS_IMPERIALUNITS"));
            IsEN54Language = IsTrue(table.GetString("AUX_IS_EN54"));
        }

        private static bool IsTrue(string flag)
        {
            bool value;
            return bool.TryParse(flag, out value) && value;
        }
    }
}
