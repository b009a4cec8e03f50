/*
 * Keeps a most-recent-first list of file paths as File elements under the Files element of a
 * settings XML that XmlParser also uses. Each update first reads the current list through
 * GetRecentFiles, then reloads the document, empties Files and writes the list back, so the file
 * is parsed twice per change. Every failure is swallowed and leaves the stored list unchanged,
 * including a missing file or a missing Files element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace RemoteSW.Helpers
{
    public static class RecentFilesManager
    {
        /// <summary>
        /// Upper bound on stored entries, counting the newest one.
        /// </summary>
        static int MaxRecentFiles = 5;

        //get application folder in all users
        static string _internalConfigFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "/Remote/Settings.xml";

        static string _parentNode = "Remote";

        /// <summary>
        /// Puts file first, then copies older entries until five are written, skipping empty ones
        /// and copies of file; e.g. [a,b,c,d,e] plus c gives [c,a,b,d,e], and plus f gives
        /// [f,a,b,c,d].
        /// </summary>
        public static void AddFileToRecentFiles(string file)
        {
            List<String> recents = GetRecentFiles();

            try
            {
                //set new nodes
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(_internalConfigFile);

                var nodes = doc.GetElementsByTagName("Files");
                // RemoveAll also drops any attributes on Files, not only its children.
                nodes[0].RemoveAll();

                var elem = doc.CreateElement("File");
                elem.InnerText = file;

                //first item selected by user
                nodes[0].AppendChild(elem);

                for (int i = 1, j = 0; i < MaxRecentFiles && j < recents.Count; j++)
                {
                    //do not duplicate items
                    if (!String.IsNullOrEmpty(recents[j]) && !recents[j].Equals(file))
                    {
                        var elemfor = doc.CreateElement("File");
                        elemfor.InnerText = recents[j];
                        nodes[0].AppendChild(elemfor);
                        i++;
                    }
                }

                doc.Save(_internalConfigFile);
            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rewrites the list in its old order without empty entries or entries equal to file; e.g.
        /// [a,b,c] minus b gives [a,c].
        /// </summary>
        public static void ClearFileToRecentFiles(string file)
        {
            List<String> recents = GetRecentFiles();

            try
            {
                //set new nodes
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(_internalConfigFile);

                var nodes = doc.GetElementsByTagName("Files");
                nodes[0].RemoveAll();

                for (int i = 0, j = 0; i < MaxRecentFiles && j < recents.Count; i++, j++)
                {
                    //leave out the removed item
                    if (!String.IsNullOrEmpty(recents[j]) && !recents[j].Equals(file))
                    {
                        var elemfor = doc.CreateElement("File");
                        elemfor.InnerText = recents[j];
                        nodes[0].AppendChild(elemfor);
                    }
                }

                doc.Save(_internalConfigFile);
            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns an empty list rather than throwing when the settings file is absent or
        /// unreadable.
        /// </summary>
        public static List<String> GetRecentFiles()
        {
            List<String> recents = new List<String>();

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(_internalConfigFile);

                var childs = "/" + _parentNode + "/Files/File";
                foreach (XmlNode node in doc.SelectNodes(childs))
                {
                    recents.Add(node.InnerText);
                }
            }
            catch (Exception)
            {
            }

            return recents;
        }
    }
}
