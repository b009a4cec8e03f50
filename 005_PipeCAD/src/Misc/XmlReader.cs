/*
 * Reads and writes two XML settings files: a user-facing one next to the executable, and an
 * internal one under the common application data folder, with a backup copy of the user file kept
 * in that folder as a restore source. Each setting is addressed by a section and key enum pair
 * whose integer values index parallel name arrays; every call builds an XPath from those names,
 * loads the whole file from disk, and reads or writes the text of the first matching element. The
 * constructor runs first: it creates or restores any missing file and caches the product catalogue
 * in XmlProductList, which GetProductObject later searches. When a read of the user file fails,
 * the backup or regenerated defaults are used; a failed read through the enum overloads of
 * GetInternalData regenerates the internal file; most other failures show an error message and
 * return null or leave the file as it was.
 */
using System;
using System.Collections.Generic;
using PipeCAD.CadObjects;
using PipeCAD.Languages;
using PipeCAD.Misc;
using System.IO;
using System.Linq;
using System.Xml;
using System.Windows;

namespace PipeCAD.Misc
{
    /// <summary>
    /// Nothing is cached between calls except the product list, so every getter and setter reopens
    /// its file and sees any change made since the last call.
    /// </summary>
    public class XmlReader
    {
        private static XmlReader _singleton;
        /// <summary>
        /// The getter builds an instance on first use. Because the constructor also assigns
        /// _singleton, any later call to new XmlReader() becomes the instance returned here, and
        /// the setter can replace it outright.
        /// </summary>
        public static XmlReader Singleton { get { if (_singleton == null) _singleton = new XmlReader(); return _singleton; } set { if (_singleton != value) _singleton = value;}}

        //configfile is the settings file for the end user
        private readonly string _configFile = AppDomain.CurrentDomain.BaseDirectory + "/" + "PipeCAD.xml";
        //internalconfigfile is the file for the internal settings of the program. it contains settings that need not the be visible for the end user and are subjetc to changes by the program itself
        private readonly string _internalConfigFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/PipeCAD" + "/PipeCAD_Data.xml";
        //backupConfigfile is a backup of the configfile. it can be used to reset the config file if it is corrupt, this way the end user will neve have lost his data
        private readonly string _backupConfigFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/PipeCAD"  + "/PipeCAD.xml";

        //Titles and nodes of the settings
        private readonly String _parentNode = "PipeCAD";
        /// <summary>
        /// Section names of the user config file, indexed by the integer value of Title, so both
        /// must list their entries in the same order.
        /// </summary>
        private readonly string[] _titleText = new string[] {"User","AppSettings","ProductSection","DetectorName"};
        /// <summary>
        /// Section names of the internal config file, indexed by InternalTitle; both hold thirteen
        /// names in matching order.
        /// </summary>
        private readonly string[] _internalTitleText = new string[] {"Files","View","Zoom","Pipe","Holes","Calculate","HoleCalcOptions","AutoAdd","Snap","Pipes","Dxf", "DefaultColors", "ProjectProperties" };
        /// <summary>
        /// Key names indexed by Node, thirty-five entries in the same order as the enum. Some of
        /// them are also used in other roles: ID, Description and PartNumber serve as attribute
        /// names on Product elements, the category names serve as product ids, and the detector
        /// names serve as sub-element names inside internal sections.
        /// </summary>
        private readonly string[] _nodeText = new string[] {"Name","Company","WebSite","ID" ,"Language","SWRendering","MaxDetectors","ABSPipe","Product", "Description", "PartNumber",
        "Elbow45","Elbow90","Socket","TPiece","SamplingPoint","Endcap","PipeClip","HeaterBox","CondensationTrap","ExternalFilter","DET_10","HSSD2","DET_25","DET_100","NANO","EX","MODULASER", "MODULASER_DISPLAY", "PSU", "Batteries","NylonTube","CPVCPipe","StainlessPipe","CopperPipe"};
        /// <summary>
        /// Key names of the internal file, indexed by InternalNode; both hold fifty-five entries in
        /// the same order. The same name can occur in several sections, for example PointRadius, so
        /// a lookup is told apart only by its section in the path.
        /// </summary>
        private readonly string[] _internalNodeText = new string[] {"File","Perspective","Default","ClipSpacing","ClipType","HoleSize","EndcapSize","CapillarySize","CapillaryLength","CapillaryBore","BendRadius","PointRadius","Method",
       "Tolerance","Change","Min","Max","Transit","AlarmFactor","Sensitivity","AlarmFactorActivated","Type","Speed","Distance","Every", "Grid", "Granularity" , "Area", "Rulers", "References", "Scaling", "SwapYZ", "Xoffset", "Yoffset", "Zoffset","Detector", "Outline", "Pipe", "Hole", "Capillary", "Endcap", "Ancillary", "pipe_1","PerspectiveOption",
       "Address1","Address2","Address3","Address4","ContactName","ContactTitle","CompanyName","PhoneNumber", "Designer", "Installer", "Location" };
     
        /// <summary>
        /// Filled once, by the constructor, from the ProductSection of the user file. Later edits
        /// to that file are not seen here until a new instance is constructed.
        /// </summary>
        public List<XmlProductObject> XmlProductList;

        /// <summary>
        /// END_OF_TITLES has no entry in _titleText, so passing it to any lookup throws
        /// IndexOutOfRangeException.
        /// </summary>
        public enum Title
        {
            USER,
            APP_SETTINGS,
            PRODUCT_SECTION,
            DETECTOR_NAME,
            END_OF_TITLES
        }

        /// <summary>
        /// Each value is an index into _nodeText. END_OF_NODES, at index 35, is one past the last
        /// name and works only as a "no match" marker.
        /// </summary>
        public enum Node
        {
            NAME,
            COMPANY,
            WEBSITE,
            ID,
            LANGUAGE,
            SWRENDERING,
            MAXDETECTORS,
            ABSPIPE,
            PRODUCT,
            DESCRIPTION,
            PARTNUMBER,
            ELBOW45,
            ELBOW90,
            SOCKET,
            TPIECE,
            SAMPLING_POINT,
            ENDCAP,
            PIPECLIP,
            HEATER_BOX,
            CONDENSATION_TRAP,
            EXTERNAL_FILTER,
            DET_10,
            HSSD2,
            DET_25,
            DET_100,
            NANO,
            EX,
            MODULASER,
            MODULASER_DISPLAY,
            PSU,
            BATTERIES,
            /// <summary>
            /// Maps to the stored name "NylonTube", not "Tube", so code that compares against
            /// stored names must use GetIdFromNode.
            /// </summary>
            TUBE,
            CPVCPIPE,
            STAINLESSPIPE,
            COPPERPIPE,
            END_OF_NODES
        }

        /// <summary>
        /// Indexes _internalTitleText. END_OF_TITLES is one past the end and has no name.
        /// </summary>
        public enum InternalTitle
        {
            FILES,
            VIEW,
            ZOOM,
            PIPE,
            HOLES,
            CALCULATE,
            HOLECALCOPTIONS,
            AUTOADD,
            SNAP,
            PIPES,
            DXF,
            DEFAULTCOLORS,
            PROJECTPROPERTIES,
            END_OF_TITLES
        }

        /// <summary>
        /// Indexes _internalNodeText. There is no end marker, so the last valid member is LOCATION
        /// at index 54.
        /// </summary>
        public enum InternalNode
        {
            FILE,
            PERSPECTIVE,
            DEFAULT,
            CLIPSPACING,
            CLIPTYPE,
            HOLESIZE,
            ENDCAPSIZE,
            CAPILLARYSIZE,
            CAPILLARYLENGTH,
            CAPILLARYBORE,
            BENDRADIUS,
            POINTRADIUS,
            METHOD,
            TOLERANCE,
            CHANGE,
            MIN,
            MAX,
            TRANSIT,
            ALARMFACTOR,
            SENSITIVITY,
            ALARMFACTORACTIVATED,
            TYPE,
            SPEED,
            DISTANCE,
            EVERY,
            GRID,
            GRANULARITY,
            AREA,
            RULERS,
            REFERENCES,
            SCALING,
            SWAPYZ,
            XOFFSET,
            YOFFSET,
            ZOFFSET,
            DETECTOR,
            OUTLINE,
            PIPE,
            HOLE,
            CAPILLARY,
            ENDCAP,
            ANCILLARY,
            PIPE_1,
            PERSPECTIVEOPTION,
            ADDRESS1,
            ADDRESS2,
            ADDRESS3,
            ADDRESS4,
            CONTACTNAME,
            CONTACTTITLE,
            COMPANYNAME,
            PHONENUMBER,
            DESIGNER,
            INSTALLER,
            LOCATION
        }

        /// <summary>
        /// when initialized it makes sure the config files exist and loads the product section. if an error occurs while loading, the config file is recreated
        /// </summary>
        public XmlReader()
        {

            // Setting the static field here means that constructing an instance directly also
            // replaces the shared singleton.
            _singleton = this;
            //if no configfile exists we create one
            if (!File.Exists(_configFile))
            {
                //try to restore the backupfile if exists. if not create a complete new configfile
                if (File.Exists(_backupConfigFile))
                {
                    // Runs only when the user file is missing, so this copy has no overwrite
                    // target. Nothing in this class writes the backup; it is only ever copied over
                    // the user file.
                    File.Copy(_backupConfigFile, _configFile);
                }
                else
                    CreateConfigfile();
            }

            // The internal file is created independently of the user file, so either file can be
            // regenerated without touching the other.
            if (!File.Exists(_internalConfigFile))
                CreateInternalConfigfile();

            //load the product section from the config file
            try
            {
                // A fresh list is made before parsing, so if parsing fails partway, the recovery
                // path below starts from an empty list and does not add to entries already read.
                XmlProductList = new List<XmlProductObject>();
                // With XmlResolver set to null, the loader does not fetch external DTDs or
                // entities that the file refers to.
                var xmlDoc = new XmlDocument { XmlResolver = null };
                xmlDoc.Load(_configFile);
                // With the fixed names this becomes "/PipeCAD/ProductSection".
                var node = "/" + _parentNode + "/" + _titleText[(int)Title.PRODUCT_SECTION];
                var productSection = xmlDoc.SelectNodes(node);
                // When the section is simply absent, no exception occurs: the list stays empty and
                // the file is left untouched.
                if (productSection.Count > 0)
                {
                    // Only the first ProductSection element is read. Every child of it is treated
                    // as a product, whatever its element name.
                    var xmlChildNodes = productSection[0].ChildNodes;
                    for (var i = 0; i < xmlChildNodes.Count; i++)
                    {
                        // Attributes are read by position, in the order WriteAttributes writes
                        // them (ID, Description, PartNumber). A child with fewer than three
                        // attributes, or with reordered ones, throws or mislabels fields, and a
                        // throw sends control to the catch below.
                        XmlProductList.Add(new XmlProductObject()
                        {
                            Id = xmlChildNodes[i].Attributes[0].InnerText,
                            Description = xmlChildNodes[i].Attributes[1].InnerText,
                            PartNumber = xmlChildNodes[i].Attributes[2].InnerText
                        });
                    }
                }
            }
            catch //error while opening the file. Either the filestructure is corrupted or it misses a section. so attempt to recreate the filestructure
            {
                // Any failure above overwrites the user file with defaults, which discards user
                // edits such as the User and AppSettings values, and then rereads the products.
                CreateConfigfile();
                try
                {
                    XmlProductList = new List<XmlProductObject>();
                    var xmlDoc = new XmlDocument { XmlResolver = null };
                    xmlDoc.Load(_configFile);
                    foreach (XmlNode product in xmlDoc.SelectNodes("/" + _parentNode + "/" + _titleText[(int)Title.PRODUCT_SECTION] + "/*"))
                        XmlProductList.Add(new XmlProductObject() { Id = product.Attributes[0].InnerText, Description = product.Attributes[1].InnerText, PartNumber = product.Attributes[2].InnerText });
                }
                catch
                {
                }
            }
        }

        

        /// <summary>
        /// Method to retrieve a value from the config file
        /// </summary>
        /// <param name="title">Section of the config file</param>
        /// <param name="node">Name of the node inside the section</param>
        /// <param name="defaultValue">default value the function returns if reading the value fails</param>
        /// <returns>returns the value stores inside the config file</returns>

        public string GetData(Title title, Node node, string defaultValue = null)
        {
            // A missing section or key is not treated as an error: the method returns defaultValue
            // without changing any file. Only an exception while loading or querying leads to
            // recovery.
            try
            {
                var xmlDoc = new XmlDocument { XmlResolver = null };
                xmlDoc.Load(_configFile);
                //try to load the node from the config file
                var loc = "/" + _parentNode + "/" + _titleText[(int)title] + "/" + _nodeText[(int)node];
                // For Title.APP_SETTINGS and Node.MAXDETECTORS the path is
                // "/PipeCAD/AppSettings/MaxDetectors", which is "24" in a freshly created file.
                var xmlnodes = xmlDoc.SelectNodes(loc);
                if (xmlnodes.Count > 0)
                    return xmlnodes[0].InnerText;
            }
            catch //error while opening the file. Either the filestructure is corrupted or it misses a section. so attempt to recreate the filestructure
            {
                //Check if the backup file exists. if it does restore the config file from it
                if (File.Exists(_backupConfigFile))
                {
                    // Recovery order: overwrite the user file from the backup and query it again;
                    // if that fails, regenerate the defaults. If there is no backup, regenerate at
                    // once.
                    try
                    {
                        // The overwrite flag is needed here because the user file exists (it
                        // failed to load), unlike the copy in the constructor.
                        File.Copy(_backupConfigFile, _configFile, true);
                        var xmlDoc = new XmlDocument { XmlResolver = null };
                        xmlDoc.Load(_configFile);
                        var loc = "/" + _parentNode + "/" + _titleText[(int)title] + "/" + _nodeText[(int)node];
                        var xmlnodes = xmlDoc.SelectNodes(loc);
                        if (xmlnodes.Count > 0)
                            return xmlnodes[0].InnerText;
                    }
                    catch
                    {
                        // After regeneration the value is not read again, so this call still
                        // returns defaultValue even if the new file holds the key.
                        CreateConfigfile();
                    }
                }
                else
                    CreateConfigfile();
            }
            // Reached when the key is missing, when recovery regenerated the file, or when the
            // restored backup also lacks the key.
            return defaultValue;
        }

        /// <summary>
        /// Creates a config file. If an exiting file is found it is overwritten
        /// </summary>
        private void CreateConfigfile()
        {
            // Any exception, for example from a write-protected folder, is swallowed, so callers
            // cannot tell whether the file was written.
            try
            {
                // The document is built as text in memory first and then parsed and saved as a
                // whole, so the file on disk is replaced with a complete document in one save.
                StringWriter stringWriter = new StringWriter();
                XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter);
                xmlTextWriter.Formatting = Formatting.Indented;

                // Writes the XML declaration, so the saved file starts with a version header.
                xmlTextWriter.WriteStartDocument();

                // The root element name must match _parentNode, because every XPath in this class
                // starts with "/PipeCAD".
                xmlTextWriter.WriteStartElement(_parentNode);

                xmlTextWriter.WriteStartElement(_titleText[(int)Title.USER]);
                xmlTextWriter.WriteElementString(_nodeText[(int)Node.NAME], "");
                xmlTextWriter.WriteElementString(_nodeText[(int)Node.COMPANY], "");
                xmlTextWriter.WriteElementString(_nodeText[(int)Node.WEBSITE], "");
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement(_titleText[(int)Title.APP_SETTINGS]);
                // Defaults are written as strings. Callers parse them, so "0", "N" and "24" must
                // stay in the format those callers expect.
                xmlTextWriter.WriteElementString(_nodeText[(int)Node.ID], "0");
                xmlTextWriter.WriteElementString(_nodeText[(int)Node.LANGUAGE], "0");
                xmlTextWriter.WriteElementString(_nodeText[(int)Node.SWRENDERING], "N");
                xmlTextWriter.WriteElementString(_nodeText[(int)Node.MAXDETECTORS], "24");
                xmlTextWriter.WriteEndElement();

                // The same category id is written several times (six SamplingPoint entries and
                // three MODULASER_DISPLAY entries, for example); GetProductObject tells them apart
                // by their position among entries with the same id.
                xmlTextWriter.WriteStartElement(_titleText[(int)Title.PRODUCT_SECTION]);
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.ELBOW45], "45 deg. elbow - red", "9-10905");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.ELBOW90], "90 deg. elbow - red", "9-10906");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.SOCKET], "Socket - red", "9-10908");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.TPIECE], "T piece - red", "9-10909");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.SAMPLING_POINT], "Bulkhead sampling point", "9-10916");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.SAMPLING_POINT], "Discrete sampling point assembly", "9-10921");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.SAMPLING_POINT], "Standard sampling point", "9-10925");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.SAMPLING_POINT], "Patress sampling point", "9-10928");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.SAMPLING_POINT], "Standard sampling point - detacable", "9-10945");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.SAMPLING_POINT], "90Deg Patress Sampling", "9-10947");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.ENDCAP], "Endcap - red", "9-10927");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.PIPECLIP], "Pipe clip - red", "9-10954");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.PIPECLIP], "Pipe clip with stand-off", "9-10936");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.HEATER_BOX], "Heater Box", "9-30422");
                // An empty part number is stored as an empty attribute, not left out, so the
                // reader's positional access by three indexes still works.
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.CONDENSATION_TRAP], "Condensation Trap", "");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.EXTERNAL_FILTER], "External Filter", "1-21888-K063");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.DET_10], "Stratos-Micra 10", "9-30725");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.MODULASER], "ModuLaser detector", "9-30783");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.MODULASER_DISPLAY], "ModuLaser Minimum Display", "9-30780");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.MODULASER_DISPLAY], "ModuLaser Standard Display", "9-30781");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.MODULASER_DISPLAY], "ModuLaser Command Display", "9-30782");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.PSU], "Power Supply Unit", "9-30841");
                WriteAttributes(xmlTextWriter, _nodeText[(int)Node.BATTERIES], "Batteries", "BS127N");
                xmlTextWriter.WriteEndElement();


                // Holds display names keyed by the detector node names, which are the same names
                // used as sub-elements in the internal HoleCalcOptions section.
                xmlTextWriter.WriteStartElement(_titleText[(int)Title.DETECTOR_NAME]);
                xmlTextWriter.WriteElementString(_nodeText[(int)Node.DET_10], "Stratos-Micra 10");
                xmlTextWriter.WriteElementString(_nodeText[(int)Node.MODULASER], "ModuLaser");
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndDocument();

                var xmlDoc = new XmlDocument();
                // Parsing the generated text once more before saving means malformed output throws
                // into the catch instead of being written.
                xmlDoc.LoadXml(stringWriter.ToString());
                // Save overwrites any existing user file, which is how the recovery paths replace
                // a corrupt file.
                xmlDoc.Save(_configFile);

                stringWriter.Dispose();
                stringWriter.Close();

                xmlTextWriter.Flush();
                xmlTextWriter.Close();
            }
            catch
            {
            }
            
        }

        /// <summary>
        /// Despite the name, this writes a whole Product element. The id argument is a category
        /// name from _nodeText and becomes the ID attribute; the three attributes are written in
        /// the order the constructor later reads them by index.
        /// </summary>
        private void WriteAttributes(XmlTextWriter xmlTextWriter, string id, string description, string partNumber)
        {
            xmlTextWriter.WriteStartElement(_nodeText[(int)Node.PRODUCT]);
            xmlTextWriter.WriteAttributeString(_nodeText[(int)Node.ID], id);
            xmlTextWriter.WriteAttributeString(_nodeText[(int)Node.DESCRIPTION], description);
            xmlTextWriter.WriteAttributeString(_nodeText[(int)Node.PARTNUMBER], partNumber);
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Method to retrieve a value from the internal config file
        /// </summary>
        /// <param name="title">Section of the internal config file</param>
        /// <param name="node">Name of the node inside the section</param>
        /// <returns>returns the value stores inside the config file</returns>

        public string GetInternalData(InternalTitle title, InternalNode node)
        {
            // As in GetData, a missing key yields null without any file change; only an exception
            // leads to regeneration.
            try
            {
                var xmlDoc = new XmlDocument { XmlResolver = null };
                xmlDoc.Load(_internalConfigFile);
                //try to load the node from the config file
                var localpath = "/" + _parentNode + "/" + _internalTitleText[(int)title] + "/" + _internalNodeText[(int)node];
                var xmlnodes = xmlDoc.SelectNodes(localpath);
                if (xmlnodes.Count > 0)
                    return xmlnodes[0].InnerText;
            }
            catch //error while opening the file. Either the filestructure is corrupted or it misses a section. so attempt to recreate the filestructure
            {
                // Regeneration overwrites the whole internal file, including the recent-files list
                // and any custom pipes, and this call then returns null.
                CreateInternalConfigfile();
            }
            return null;
        }

        /// <summary>
        /// Method to retrieve a value from the internal config file, this function has been overloaded to support another node under the title node. It is used for the detector defaults
        /// </summary>
        /// <param name="title">Section of the internal config file</param>
        /// <param name="subtitle">Detector node under the section</param>
        /// <param name="node">Name of the node under the detector node</param>
        /// <returns>returns the value stores inside the config file</returns>

        public string GetInternalData(InternalTitle title, Node subtitle, InternalNode node)
        {
            // Reads one level deeper than the two-argument overload, with a detector name between
            // section and key.
            try
            {
                var xmlDoc = new XmlDocument { XmlResolver = null };
                xmlDoc.Load(_internalConfigFile);
                //try to load the node from the config file
                var localpath = "/" + _parentNode + "/" + _internalTitleText[(int)title] + "/" + _nodeText[(int)subtitle] + "/" + _internalNodeText[(int)node];
                var xmlnodes = xmlDoc.SelectNodes(localpath);
                if (xmlnodes.Count > 0)
                    return xmlnodes[0].InnerText;
            }
            catch //error while opening the file. Either the filestructure is corrupted or it misses a section. so attempt to recreate the filestructure
            {
                // Like the two-argument overload, a load failure regenerates the internal file and
                // the call returns null.
                CreateInternalConfigfile();
            }
            return null;
        }

        /// <summary>
        /// Creates the internal file with default values and overwrites any existing one.
        /// Exceptions are swallowed, as in CreateConfigfile.
        /// </summary>
        private void CreateInternalConfigfile()
        {
            try
            {
                StringWriter stringWriter = new StringWriter();
                XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter);
                xmlTextWriter.Formatting = Formatting.Indented;

                xmlTextWriter.WriteStartDocument();

                xmlTextWriter.WriteStartElement(_parentNode);

                // The Files section starts empty; AddFileToRecentFiles fills it and GetRecentFiles
                // reads it.
                xmlTextWriter.WriteStartElement(_internalTitleText[(int)InternalTitle.FILES]);
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement(_internalTitleText[(int)InternalTitle.PROJECTPROPERTIES]);
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.ADDRESS1], "");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.ADDRESS2], "");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.ADDRESS3], "");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.ADDRESS4], "");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.CONTACTNAME], "");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.CONTACTTITLE], "");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.COMPANYNAME], "");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.PHONENUMBER], "");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.DESIGNER], "");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.INSTALLER], "");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.LOCATION], "");
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement(_internalTitleText[(int)InternalTitle.VIEW]);
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.DEFAULT], "0");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.PERSPECTIVE], "1");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.PERSPECTIVEOPTION], "0");
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement(_internalTitleText[(int)InternalTitle.ZOOM]);
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.DEFAULT], "100");
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement(_internalTitleText[(int)InternalTitle.PIPE]);
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.DEFAULT], "Pipe 3/4\"");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.CLIPSPACING], "1.50");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.CLIPTYPE], "0");
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement(_internalTitleText[(int)InternalTitle.HOLES]);
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.HOLESIZE], "3.00");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.ENDCAPSIZE], "4.00");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.CAPILLARYSIZE], "3.00");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.CAPILLARYLENGTH], "1.50");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.CAPILLARYBORE], "7.00");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.BENDRADIUS], "19.00");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.POINTRADIUS], "7.00");
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement(_internalTitleText[(int)InternalTitle.CALCULATE]);
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.METHOD], "0");
                xmlTextWriter.WriteEndElement();

                // This section stays open across the two detector blocks below, so they become its
                // children; the WriteEndElement after them closes it.
                xmlTextWriter.WriteStartElement(_internalTitleText[(int)InternalTitle.HOLECALCOPTIONS]);
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.TOLERANCE], "95.00");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.CHANGE], "0.50");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.MIN], "2.00");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.MAX], "8.00");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.TRANSIT], "90.00");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.ALARMFACTOR], "0");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.ALARMFACTORACTIVATED], "0");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.TYPE], "1");

                // Sub-elements take their names from _nodeText, not _internalNodeText, which is
                // why the detector overloads of Get and SetInternalData take a Node as subtitle.
                xmlTextWriter.WriteStartElement(_nodeText[(int)Node.DET_10]);
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.SENSITIVITY], "0.3");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.SPEED], "1");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.DEFAULT], "0");
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement(_nodeText[(int)Node.MODULASER]);
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.SENSITIVITY], "0.03");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.SPEED], "8");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.DEFAULT], "0");
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement(_internalTitleText[(int)InternalTitle.AUTOADD]);
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.DISTANCE], "6.00");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.EVERY], "6.00");
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement(_internalTitleText[(int)InternalTitle.SNAP]);
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.GRID], "1");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.GRANULARITY], "1.0");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.AREA], "100");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.RULERS], "1");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.REFERENCES], "0");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.POINTRADIUS], "0");
                xmlTextWriter.WriteEndElement();

                // Only the first entry name comes from the enum. The others use literal names, and
                // the generic readers, GetInternalNodes and GetInternalNodeNames, plus the
                // string-keyed setters, are what reach all of them. Each value is a
                // comma-separated string that callers parse.
                xmlTextWriter.WriteStartElement(_internalTitleText[(int)InternalTitle.PIPES]);
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.PIPE_1], "21.00,25.00,3.00,Pipe 25mm.,0,109000,0");
                xmlTextWriter.WriteElementString("pipe_2", "22.00,27.00,3.00,Pipe 3/4\",0,10900,0");
                xmlTextWriter.WriteElementString("pipe_3", "19.6,25.00,15.00,CPVC Pipe,1,10901,0");
                xmlTextWriter.WriteElementString("pipe_4", "21.00,25.00,3.00,Stainless steel pipe,2,10902,0");
                xmlTextWriter.WriteElementString("pipe_5", "21.00,25.00,3.00,Copper pipe,3,10903,0");
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement(_internalTitleText[(int)InternalTitle.DXF]);
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.SCALING], "1.00");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.SWAPYZ], "True");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.XOFFSET], "0");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.YOFFSET], "0");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.ZOFFSET], "0");
                xmlTextWriter.WriteEndElement();

                // Each value is a comma-separated string that callers parse. The PointRadius key
                // here is a different setting from the PointRadius keys in Holes and Snap, because
                // lookups include the section.
                xmlTextWriter.WriteStartElement(_internalTitleText[(int)InternalTitle.DEFAULTCOLORS]);
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.OUTLINE], "#FF006400,#FFFF0000,#00FFFFFF,#00FFFFFF,2,0");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.DETECTOR], "#FF8B0000,#FFFF0000,#FFFF0000,#FFFFA07A,2,2");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.PIPE], "#FF8B0000,#FFFF0000,#00FFFFFF,#00FFFFFF,3,0");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.HOLE], "#FF00008B,#FFFF0000,#FF0000FF,#FFFFA07A,2,2");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.CAPILLARY], "#FF00008B,#FFFF0000,#00FFFFFF,#00FFFFFF,2,1");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.ENDCAP], "#FF8B0000,#FFFF0000,#FF0000FF,#FFFFA07A,2,2");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.POINTRADIUS], "#FF0000FF,#FFFF0000,#FFADD8E6,#FFFFA07A,1,0");
                xmlTextWriter.WriteElementString(_internalNodeText[(int)InternalNode.ANCILLARY], "#FF8B0000,#FFFF0000,#FFFF0000,#FFFFA07A,1,1");
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndDocument();

                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(stringWriter.ToString());
                // Creates the PipeCAD folder under common application data if it is not there yet;
                // Save would fail without it on a first run.
                Directory.CreateDirectory(Path.GetDirectoryName(_internalConfigFile));
                xmlDoc.Save(_internalConfigFile);

                stringWriter.Dispose();
                stringWriter.Close();

                xmlTextWriter.Flush();
                xmlTextWriter.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the stored paths in document order, newest first as written by
        /// AddFileToRecentFiles. On any error it shows a read-permission message and returns what
        /// was collected, usually an empty list.
        /// </summary>
        public List<string> GetRecentFiles()
        {
            var recentFiles = new List<string>();
            try
            {
                var xmlDoc = new XmlDocument { XmlResolver = null };
                // Unlike the enum getters, a load failure here does not regenerate the internal
                // file.
                xmlDoc.Load(_internalConfigFile);
                var localpath = "/" + _parentNode + "/" + _internalTitleText[(int)InternalTitle.FILES] + "/" + _internalNodeText[(int)InternalNode.FILE];
                foreach (XmlNode node in xmlDoc.SelectNodes(localpath))
                {
                    recentFiles.Add(node.InnerText);
                }
            }
            catch
            {
                ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_IO_XMLREADPERMISSIONS, MessageBoxImage.Hand);
            }
            return recentFiles;
        }

        public void AddFileToRecentFiles(string file)
        {
            // The existing list is read before the document is loaded and cleared, because
            // clearing the Files element removes the old entries from the document.
            var files = GetRecentFiles();
            try
            {
                var xmlDoc = new XmlDocument { XmlResolver = null };
                xmlDoc.Load(_internalConfigFile);
                // GetElementsByTagName finds Files anywhere in the document; the first match is
                // used and emptied.
                var xmlnodeList = xmlDoc.GetElementsByTagName(_internalTitleText[(int)InternalTitle.FILES]);
                // RemoveAll drops every child, and any attribute, of the Files element, so the
                // list is rebuilt from scratch below.
                xmlnodeList[0].RemoveAll();
                var xmlElem = xmlDoc.CreateElement(_internalNodeText[(int)InternalNode.FILE]);
                xmlElem.InnerText = file;
                // The new file always goes first, making it the most recent entry.
                xmlnodeList[0].AppendChild(xmlElem);
                // i counts slots after the first and j walks the old list. Both advance together,
                // even when an entry is skipped, so at most nine old entries are examined and the
                // list never exceeds ten. Example: old list [a, b, c] and adding b gives b, a, c.
                for (int i = 1, j = 0; i < 10 && j < files.Count; i++, j++)
                {
                    // Skips empty entries and the file just added. Equals is an ordinal,
                    // case-sensitive comparison, so the same path with different letter case is
                    // kept twice.
                    if (!string.IsNullOrEmpty(files[j]) && !files[j].Equals(file))
                    {
                        var xmlElem2 = xmlDoc.CreateElement(_internalNodeText[(int)InternalNode.FILE]);
                        xmlElem2.InnerText = files[j];
                        xmlnodeList[0].AppendChild(xmlElem2);
                    }
                }
                // A failure anywhere, including a missing Files element, leaves the file unsaved
                // and shows the write-permission message.
                xmlDoc.Save(_internalConfigFile);
            }
            catch
            {
                ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_IO_XMLWRITEPERMISSIONS, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Takes a raw element name so that keys with no enum member, such as "pipe_3", can be
        /// read. Unlike the enum overloads, a failure shows a message and does not regenerate the
        /// file.
        /// </summary>
        public string GetInternalData(InternalTitle title, string node)
        {
            try
            {
                var xmlDoc = new XmlDocument { XmlResolver = null };
                xmlDoc.Load(_internalConfigFile);
                //try to load the node from the config file
                var localpath = "/" + _parentNode + "/" + _internalTitleText[(int)title] + "/" + node;
                var xmlnodes = xmlDoc.SelectNodes(localpath);
                if (xmlnodes.Count > 0)
                    return xmlnodes[0].InnerText;
            }
            catch
            {
                ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_IO_XMLREADPERMISSIONS, MessageBoxImage.Hand);
            }
            return null;
        }

        /// <summary>
        /// Returns the inner text of every child of the first element named after the section, in
        /// document order. It returns null after showing a message if the load fails or no such
        /// section exists.
        /// </summary>
        public List<string> GetInternalNodes(InternalTitle title)
        {
            try
            {
                var xmlDoc = new XmlDocument { XmlResolver = null };
                xmlDoc.Load(_internalConfigFile);
                //try to load the node from the config file
                var xmlnodes = xmlDoc.GetElementsByTagName(_internalTitleText[(int)title])[0].ChildNodes;

                var str = new List<string>();
                for (var i = 0; i < xmlnodes.Count; i++)
                {
                    str.Add(xmlnodes[i].InnerText);
                }
                return str;
            }
            catch
            {
                ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_IO_XMLREADPERMISSIONS, MessageBoxImage.Hand);
            }
            return null;
        }

        /// <summary>
        /// Returns the child element names in the same order as GetInternalNodes, so the two lists
        /// can be paired by index, for example "pipe_1" with its comma-separated value.
        /// </summary>
        public List<string> GetInternalNodeNames(InternalTitle title)
        {
            try
            {
                var xmlDoc = new XmlDocument { XmlResolver = null };
                xmlDoc.Load(_internalConfigFile);
                //try to load the node from the config file
                var xmlnodes = xmlDoc.GetElementsByTagName(_internalTitleText[(int)title])[0].ChildNodes;

                var str = new List<string>();
                for (var i = 0; i < xmlnodes.Count; i++)
                {
                    str.Add(xmlnodes[i].Name);
                }
                return str;
            }
            catch
            {
                ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_IO_XMLREADPERMISSIONS, MessageBoxImage.Hand);
            }
            return null;
        }

        /// <summary>
        /// Method to write a new value to the Config file
        /// </summary>
        /// <param name="title">Section of the config file</param>
        /// <param name="node">Name of the node inside the section</param>
        /// <param name="newValue">Value to write</param>

        public void SetData(Title title, Node node, string newValue)
        {
            // Writes only to an existing element. If the path matches nothing, no element is
            // created, yet the unchanged document is still saved.
            try
            {
                var xmlDoc = new XmlDocument { XmlResolver = null };
                xmlDoc.Load(_configFile);
                //try to write value to the node from the config file
                var loc = "/" + _parentNode + "/" + _titleText[(int)title] + "/" + _nodeText[(int)node];
                var xmlnodes = xmlDoc.SelectNodes(loc);
                if (xmlnodes.Count > 0)
                    xmlnodes[0].InnerText = newValue;
                //Save the file
                xmlDoc.Save(_configFile);
            }
            catch
            {
                ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_IO_XMLWRITEPERMISSIONS, MessageBoxImage.Hand);
            }

        }

        /// <summary>
        /// Method to write a value to the internal config file
        /// </summary>
        /// <param name="title">Section of the internal config file</param>
        /// <param name="node">Name of the node inside the section</param>
        /// <param name="newValue">Value to write</param>

        public void SetInternalData(InternalTitle title, InternalNode node, string newValue)
        {
            // Like SetData, this updates only the first match and never creates the key. Any
            // failure, including a missing file, shows the write-permission message.
            try
            {
                var xmlDoc = new XmlDocument { XmlResolver = null };
                xmlDoc.Load(_internalConfigFile);
                //try to write value to the node from the config file
                var localpath = "/" + _parentNode + "/" + _internalTitleText[(int)title] + "/" + _internalNodeText[(int)node];
                var xmlnodes = xmlDoc.SelectNodes(localpath);
                if (xmlnodes.Count > 0)
                    xmlnodes[0].InnerText = newValue;
                //Save the file
                xmlDoc.Save(_internalConfigFile);
            }
            catch
            {
                ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_IO_XMLWRITEPERMISSIONS, MessageBoxImage.Hand);
            }

        }

        /// <summary>
        /// Method to write a value to the internal config file, this function has been overloaded to support another node under the title node. It is used for the detector defaults
        /// </summary>
        /// <param name="title">Section of the internal config file</param>
        /// <param name="subtitle">Detector node under the section</param>
        /// <param name="node">Name of the node under the detector node</param>
        /// <param name="newValue">Value to write</param>

        public void SetInternalData(InternalTitle title, Node subtitle, InternalNode node, string newValue)
        {
            // Addresses a detector sub-element such as "/PipeCAD/HoleCalcOptions/MODULASER/Speed";
            // a detector with no sub-element in the file leaves the document unchanged.
            try
            {
                var xmlDoc = new XmlDocument { XmlResolver = null };
                xmlDoc.Load(_internalConfigFile);
                //try to write value to the node from the config file
                var path = "/" + _parentNode + "/" + _internalTitleText[(int)title] + "/" + _nodeText[(int)subtitle] + "/" + _internalNodeText[(int)node];
                var xmlnodes = xmlDoc.SelectNodes(path);
                if (xmlnodes.Count > 0)
                    xmlnodes[0].InnerText = newValue;
                //Save the file
                xmlDoc.Save(_internalConfigFile);
            }
            catch
            {
                ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_IO_XMLWRITEPERMISSIONS, MessageBoxImage.Hand);
            }

        }

        /// <summary>
        /// The string-keyed counterpart of the getter at 604: it updates the first existing element
        /// with that raw name and does not create one.
        /// </summary>
        public void SetInternalData(InternalTitle title, string node, string newValue)
        {
            try
            {
                var xmlDoc = new XmlDocument { XmlResolver = null };
                xmlDoc.Load(_internalConfigFile);
                //try to write value to the node from the config file
                var path = "/" + _parentNode + "/" + _internalTitleText[(int)title] + "/" + node;
                var xmlnodes = xmlDoc.SelectNodes(path);
                if (xmlnodes.Count > 0)
                    xmlnodes[0].InnerText = newValue;
                //Save the file
                xmlDoc.Save(_internalConfigFile);
            }
            catch
            {
                ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_IO_XMLWRITEPERMISSIONS, MessageBoxImage.Hand);
            }

        }

        /// <summary>
        /// Unlike the other setters, this one inserts the key if it is missing. It scans the direct
        /// children of the first element named after the section for an exact name match, updates
        /// the first one it finds, and otherwise appends a new element at the end.
        /// </summary>
        public void SetInternalPipeData(InternalTitle title, string node, string newValue)
        {
            try
            {
                var xmlDoc = new XmlDocument { XmlResolver = null };
                xmlDoc.Load(_internalConfigFile);
                var xmlnodeList = xmlDoc.GetElementsByTagName(_internalTitleText[(int)title]);
                var xmlNodes = xmlnodeList[0].ChildNodes;
                for (var i = 0; i < xmlNodes.Count; i++)
                {
                    if (xmlNodes[i].Name.Equals(node))
                    {
                        xmlNodes[i].InnerText = newValue;
                        // Saves and returns on the first match, so a duplicated name only ever
                        // updates its first occurrence.
                        xmlDoc.Save(_internalConfigFile);
                        return;
                    }
                }
                // CreateElement throws for names that are not valid XML names, such as names with
                // spaces, and that throw ends in the write-permission message.
                var newNode = xmlDoc.CreateElement(node);
                newNode.InnerText = newValue;
                xmlnodeList[0].AppendChild(newNode);
                xmlDoc.Save(_internalConfigFile);
            }
            catch
            {
                ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_IO_XMLWRITEPERMISSIONS, MessageBoxImage.Hand);
            }

        }

        /// <summary>
        /// Removes only the first direct child with the given name. If none matches, the method
        /// returns without saving and without showing a message.
        /// </summary>
        public void RemoveInternalPipeData(InternalTitle title, string node)
        {
            try
            {
                var xmlDoc = new XmlDocument { XmlResolver = null };
                xmlDoc.Load(_internalConfigFile);
                var xmlnodeList = xmlDoc.GetElementsByTagName(_internalTitleText[(int)title]);
                var xmlNodes = xmlnodeList[0].ChildNodes;
                for (var i = 0; i < xmlNodes.Count; i++)
                {
                    if (xmlNodes[i].Name.Equals(node))
                    {
                        // Returning right after RemoveChild is needed because the live ChildNodes
                        // list shifts once a node is removed.
                        xmlnodeList[0].RemoveChild(xmlNodes[i]);
                        xmlDoc.Save(_internalConfigFile);
                        return;
                    }
                }
            }
            catch
            {
                ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_IO_XMLWRITEPERMISSIONS, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Translates a detector type into the Node used as its name in the config files. For
        /// example, MICRA10 gives DET_10, which GetIdFromNode turns into "DET_10" for the
        /// HoleCalcOptions sub-element.
        /// </summary>
        public Node GetNodeFromDetectorType(DetectorObject.detectorType detectorType)
        {
            Node nodevalue;
            switch (detectorType)
            {
                case DetectorObject.detectorType.EX:
                    nodevalue = Node.EX;
                    break;
                case DetectorObject.detectorType.HSSD2:
                    nodevalue = Node.HSSD2;
                    break;
                case DetectorObject.detectorType.MICRA100:
                    nodevalue = Node.DET_100;
                    break;
                case DetectorObject.detectorType.MICRA25:
                    nodevalue = Node.DET_25;
                    break;
                case DetectorObject.detectorType.MICRA10:
                    nodevalue = Node.DET_10;
                    break;
                case DetectorObject.detectorType.NANO:
                    nodevalue = Node.NANO;
                    break;
                // MULTISENSE is stored under the MODULASER name, so its settings share that
                // sub-element.
                case DetectorObject.detectorType.MULTISENSE:
                    nodevalue = Node.MODULASER;
                    break;
                default:
                    // Any unlisted type gets END_OF_NODES, which has no name; passing that on to
                    // GetIdFromNode or a detector overload throws IndexOutOfRangeException.
                    nodevalue = Node.END_OF_NODES;
                    break;
            }
            return nodevalue;
        }

        /// <summary>
        /// Returns the stored element name, which can differ from the enum member name (TUBE gives
        /// "NylonTube").
        /// </summary>
        public string GetIdFromNode(Node node)
        {
            return _nodeText[(int)node];
        }

        public XmlProductObject GetProductObject(string id, int index)
        {
            var matching = XmlProductList.Where<XmlProductObject>(x => x.Id == id).ToList();
            if (matching != null)
            {
                // Example with the default file: id "SamplingPoint" has six entries, so index 2
                // returns the third one, "Standard sampling point", while index 9 falls through to
                // the first.
                if (matching.Count > index)
                    return matching[index];
                try
                {
                    // With no matches this throws ArgumentOutOfRangeException; the empty catch
                    // turns that into the placeholder result below.
                    return matching[0];
                }
                catch
                {
                    ;
                }
            }
            // The placeholder repeats the id as its description and has an empty part number, so
            // callers always receive a non-null object.
            return new XmlProductObject()
                {
                    Id = id,
                    Description = id,
                    PartNumber = ""
                };
        }

        public void SetInternalConfigFile(DetectorObject.detectorType detectorType)
        {
        }
    }
}
