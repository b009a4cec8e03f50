/*
 * Holds the current project's properties. The constructor leaves the project-specific fields
 * (file, name, number, account, description) empty. It fills the company, address, phone, contact,
 * location, designer and installer fields from the settings file's project properties section. It
 * then makes itself the shared instance, which Dispose clears. Each field read through ReadXml
 * starts as a string and never as null, even when the settings file lacks the entry.
 */
namespace PipeCAD.Misc
{
    /// <summary>
    /// Properties of the current project, saved with it (PipeLayout.properties). A new project takes the
    /// company, contact and summary entries last stored by the project properties dialog.
    /// </summary>
    public class ProjProperties
    {
        /// <summary>
        /// The most recently constructed instance. It is null before any construction and after
        /// Dispose.
        /// </summary>
        public static ProjProperties Singleton;

        public string FileName { get; set; }
        public string CompanyName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Address4 { get; set; }
        public string PhoneNumber { get; set; }
        public string ContactName { get; set; }
        public string ContactTitle { get; set; }
        public string ProjectName { get; set; }
        public string ProjectNumber { get; set; }
        public string ProjectAccount { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public string Designer { get; set; }
        public string Installer { get; set; }

        public ProjProperties()
        {
            FileName = string.Empty;
            ProjectName = string.Empty;
            ProjectNumber = string.Empty;
            ProjectAccount = string.Empty;
            Description = string.Empty;

            CompanyName = ReadXml(XmlReader.InternalNode.COMPANYNAME);
            Address1 = ReadXml(XmlReader.InternalNode.ADDRESS1);
            Address2 = ReadXml(XmlReader.InternalNode.ADDRESS2);
            Address3 = ReadXml(XmlReader.InternalNode.ADDRESS3);
            Address4 = ReadXml(XmlReader.InternalNode.ADDRESS4);
            PhoneNumber = ReadXml(XmlReader.InternalNode.PHONENUMBER);
            ContactName = ReadXml(XmlReader.InternalNode.CONTACTNAME);
            ContactTitle = ReadXml(XmlReader.InternalNode.CONTACTTITLE);
            Location = ReadXml(XmlReader.InternalNode.LOCATION);
            Designer = ReadXml(XmlReader.InternalNode.DESIGNER);
            Installer = ReadXml(XmlReader.InternalNode.INSTALLER);

            // Assigned after every field is set, so code reading Singleton never sees a
            // half-filled instance.
            Singleton = this;
        }

        public void Dispose()
        {
            Singleton = null;
        }

        /// <summary>
        /// A null result gives an empty string, and so does any exception from the reader,
        /// including the one thrown when XmlReader.Singleton is null.
        /// </summary>
        private static string ReadXml(XmlReader.InternalNode node)
        {
            try
            {
                return XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.PROJECTPROPERTIES, node) ?? string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
