/*
 * Plain data records for a piping layout: a detector owns pipe runs and text labels, each run owns
 * pipes and labels, and each pipe owns holes and ancillaries. Points are held as separate X, Y and
 * Z fields. Every type exposes public fields and a public parameterless constructor, which
 * XmlSerializer needs to rebuild objects. No list field has an initializer, so each list starts
 * null and must be created before anything is added to it.
 */
using System;
using System.Collections.Generic;
using PipeCAD.Core;

namespace PipeCAD.Core

{
    public class Dxf
    {
        public double startX;         
        public double startY;        
        public double startZ;        
        public double endX;         
        public double endY;        
        public double endZ;
        public double scale;        
        public double width;        
        public double height;
        public double drawingWidth;
        public double drawingHeight;
        public double drawingDepth;
        public double opacity;
        /// <summary>
        /// The file is kept as raw bytes rather than text, so XmlSerializer writes this field as
        /// base64.
        /// </summary>
        public byte[] document;

        public Dxf()
        { }
    }

    public class Detector
    {
        /// <summary>
        /// Starting at UNASSIGNED gives a detector built with the default constructor a defined
        /// type before a real one is chosen.
        /// </summary>
        public PipeCAD.CadObjects.DetectorObject.detectorType type = PipeCAD.CadObjects.DetectorObject.detectorType.UNASSIGNED;
        public string name = "";
        public int layerTag;
        public double startX;
        public double startY;
        public double startZ;
        public int id;
        public int aspiratorSpeed;
        public double balanceMinLimit;
        public double changeHoleSizeBy;
        public double minHoleSize;
        public double maxHoleSize;
        public double maxTransitTime;
        public int alarmFactor;
        public bool alarmFactorActivated;
        public double sensitivity;
        public double pressure;  
        public double temperature;
        public bool isOblique;
        public int partNumber;
        /// <summary>
        /// Child pipe runs, each carrying its own pipes and labels; this list is null on
        /// construction, like every list in these classes.
        /// </summary>
        public List<Piperun> piperunDatabase;
        public List<TextLabel> labelDatabase;

        public Detector()
        { }
    }

    public class Display
    {
        public double startX;
        public double startY;
        public double startZ;
        public int partNumber;

        public Display()
        { }
    }

    public class PSU
    {
        public double startX;
        public double startY;
        public double startZ;

        public PSU()
        { }
    }

    public class Battery
    {
        public double startX;
        public double startY;
        public double startZ;

        public Battery()
        { }
    }

    public class TPiece
    {
        public double startX;
        public double startY;
        public double startZ;
        /// <summary>
        /// These two pairs of lists hold plain integers rather than Pipe or Hole objects, so a
        /// TPiece stores no pipe or hole of its own.
        /// </summary>
        public List<int> pipeDatabase1;
        public List<int> holeDatabase1;
        public List<int> pipeDatabase2;
        public List<int> holeDatabase2;

        public TPiece()
        { }
    }

    public class Piperun
    {
        public string name = "";
        public int layerTag;
        public List<Pipe> pipeDatabase;
        public List<TextLabel> labelDatabase;

        public Piperun()
        { }
    }

    public class TextLabel
    {
        public string text = "";
        public double startX;         
        public double startY;        
        public double startZ;        
        public double endX;
        public double endY;
        public double endZ;
        public int alignment;
        public int fontSize;
        public bool bold;
        public bool italic;
        public bool underline;
        /// <summary>
        /// This is the only bool here that defaults to true, so new labels show a border unless it
        /// is turned off.
        /// </summary>
        public bool showBorder = true;
        /// <summary>
        /// The color is kept as a hex string, and the default "#000000" is black.
        /// </summary>
        public string color = "#000000";

        public TextLabel()
        { }
    }

    public class Pipe
    {   
        public double startX;
        public double startY;
        public double startZ;
        public double endX; 
        public double endY;
        public double endZ;
        public double referenceX;
        public double referenceY;
        public int section;
        public int id;
        public List<Hole> holeDatabase;
        public List<Ancillary> ancillaryDatabase;

        public Pipe()
        { }
    }

    /// <summary>
    /// XmlInclude lets XmlSerializer write and read HeaterBox, CondensationTrap and ExternalFilter
    /// items inside a List&lt;Ancillary&gt; and record their concrete type in the XML. A new
    /// subclass must be listed here too, or serializing it throws.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(HeaterBox))]
    [System.Xml.Serialization.XmlInclude(typeof(CondensationTrap))]
    [System.Xml.Serialization.XmlInclude(typeof(ExternalFilter))]
    public class Ancillary
    {
        public double startX;
        public double startY;
        public double startZ;
        public int id;

        public Ancillary()
        { }
    }

    [Serializable]
    public class HeaterBox: Ancillary
    {
        public HeaterBox()
        { }
    }

    [Serializable]
    public class CondensationTrap : Ancillary
    {
        public CondensationTrap()
        { }
    }

    [Serializable]
    public class ExternalFilter : Ancillary
    {
        public ExternalFilter()
        { }
    }

    /// <summary>
    /// This follows the same pattern as Ancillary: Endcap and Capillary must be listed here to
    /// round-trip through a List&lt;Hole&gt;.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(Endcap))]
    [System.Xml.Serialization.XmlInclude(typeof(Capillary))]
    public class Hole
    {
        public double startX;
        public double startY;
        public double startZ;
        public double referenceX;
        public double referenceY;
        public int id;
        public int index;
        public double holeSize;
        public double holeFlowRate;
        public double transitTime;
        public double holeSensitivity;
        
        public Hole()
        { }
    }

    [Serializable]
    public class Endcap: Hole
    {
        public Endcap()
        { }
    }

    /// <summary>
    /// Capillary is the only subclass that adds fields, and they serialize alongside the inherited
    /// Hole fields.
    /// </summary>
    [Serializable]
    public class Capillary: Hole
    {
        public double diameter;
        public double length;
        public int partNumber;

        public Capillary()
        { }
    }
}
