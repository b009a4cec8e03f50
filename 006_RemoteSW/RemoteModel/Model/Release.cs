/*
 * Release.xml of a firmware package, read with the XmlSerializer:
 * <Release><Description/><Steps><Step><Binary/><Action/><FileName/><Cancellable/></Step>...</Steps></Release>
 */
using System.Collections.Generic;

namespace RemoteModel.Model
{
    public class Release
    {
        public string Description { get; set; }

        /// <summary>
        /// Run in this order.
        /// </summary>
        public List<Step> Steps { get; set; }

        public Release()
        {
            Steps = new List<Step>();
        }
    }

    public class Step
    {
        public BinaryType Binary { get; set; }

        public UpgradeAction Action { get; set; }

        /// <summary>
        /// File of the package folder the step sends.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Whether the user may cancel while this step runs.
        /// </summary>
        public bool Cancellable { get; set; }
    }

    /// <summary>
    /// Binary a step carries; each has its own file id on the display.
    /// </summary>
    public enum BinaryType
    {
        SpuApp,
        DcuApp,
        DcuBoot,
        McuFire,
        McuRecovery,
        McuManufacturing,
        McuBoot1,
        McuBoot2,
        LangDanish,
        LangDutch,
        LangEnglish,
        LangEnglish2,
        LangFrench,
        LangGerman,
        LangItalian,
        LangMandarin,
        LangNorwegian,
        LangPortuguese,
        LangSpanish,
        LangSwedish
    }

    public enum UpgradeAction
    {
        /// <summary>
        /// Write the file to the display.
        /// </summary>
        Copy,
        /// <summary>
        /// Make the display install a written file.
        /// </summary>
        Upgrade
    }

    /// <summary>
    /// Which units an upgrade reaches.
    /// </summary>
    public enum UpgradeMode
    {
        None,
        All,
        Detectors,
        Display
    }
}
