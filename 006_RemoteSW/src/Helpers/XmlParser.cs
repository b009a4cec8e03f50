/*
 * Reads and writes single text values at /Remote/<title> in the settings XML that
 * RecentFilesManager also uses. Each call loads the whole file from disk, so nothing is cached and
 * a write is seen by the next read. The typed getters go through GetData and fall back to their
 * own default when parsing fails.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace RemoteSW.Helpers
{
    public class XmlParser
    {
        public static string ConfigFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "/Remote/Settings.xml";
        private static string _parentNode = "Remote";

        /// <summary>
        /// Copies defaultFile (the settings with their defaults) to ConfigFile when ConfigFile does
        /// not exist yet.
        /// </summary>
        public static void CreateConfigFile(string defaultFile)
        {
            if (!File.Exists(ConfigFile))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
                File.Copy(defaultFile, ConfigFile);
            }
        }

        public static string GetData(string title, string defValue = "")
        {
            try
            {
                var doc = new XmlDocument();
                // Stops Load from resolving external DTDs and entities.
                doc.XmlResolver = null;
                using (Stream s = File.OpenRead(ConfigFile))
                {
                    doc.Load(s);
                }

                // title is pasted into the XPath, so it may itself be a relative path such as a/b.
                var xnode = _parentNode + "/" + title;
                var childs = "/" + xnode;
                var nodeList = doc.SelectNodes(childs);
                if (nodeList.Count > 0)
                {
                    return nodeList[0].InnerText;
                }

            }
            catch { } //just ignore the error
            return defValue;
        }

        public static int GetIntData(string title, int defValue = 0)
        {
            var resultStr = GetData(title);
            var resultInt = defValue;
            if (int.TryParse(resultStr, out resultInt))
                return resultInt;
            else return defValue;
        }

        public static double GetDoubleData(string title, double defValue = 0)
        {
            var resultStr = GetData(title);
            var resultInt = defValue;
            // Commas become dots so that values written with a comma decimal separator read back;
            // only a leading sign and a decimal point are allowed, so "1,234.5" returns defValue.
            if (double.TryParse(resultStr.Replace(',','.'), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out resultInt))
                return resultInt;
            else return defValue;
        }

        public static bool SetData(string title, string newValue)
        {
            try
            {
                var doc = new XmlDocument();
                doc.XmlResolver = null;
                using (Stream s = File.OpenRead(ConfigFile))
                {
                    doc.Load(s);
                }

                var xnode = _parentNode + "/" + title;
                var childs = "/" + xnode;
                var nodeList = doc.SelectNodes(childs);
                if (nodeList.Count > 0)
                {
                    nodeList[0].InnerText = newValue;
                }

                // Saves even when no node matched, so a missing title still returns true without
                // adding anything.
                doc.Save(ConfigFile);

                return true;
            }
            catch
            { //just ignore the error
                return false;
            }
        }

        public static bool SetData(string title, int newValue)
        {
            return SetData(title, newValue.ToString());
        }

        public static bool SetData(string title, double newValue)
        {
            // Formats with the current culture, which may use a comma that GetDoubleData converts
            // back.
            return SetData(title, newValue.ToString());
        }

    }
}
