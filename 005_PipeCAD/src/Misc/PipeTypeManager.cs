/*
 * Keeps the settings of one default pipe (name, diameters, length, material, part number, clip
 * spacing and clip type) and checks candidate values against ranges chosen by
 * Translator.Singleton.IsUSLanguage. The constructor seeds unit-specific defaults, loads the
 * configured pipe from XmlReader internal data through FillDataFromXml, then publishes itself in
 * the static pipeTypeManager field, which Dispose clears. Setters enforce only a lower floor,
 * while the Check methods test a closed range and return an ErrorMsg.ErrorType. Load failures are
 * swallowed, so values remain at defaults or at whatever was set before the failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PipeCAD.Languages;

namespace PipeCAD.Misc
{
    public class PipeTypeManager
    {
        #region Static objects

        /// <summary>
        /// Assigned at the end of each constructor, so the most recently built manager replaces any
        /// earlier one.
        /// </summary>
        public static PipeTypeManager pipeTypeManager;

        #endregion Static objects

        #region Construction/Destruction

        public PipeTypeManager()
        {
            _name = string.Empty;

            // Fields are written directly, bypassing the setters; these are the same defaults the
            // setters and FillDataFromXml fall back to.
            if (Translator.Singleton.IsUSLanguage)
            {
                _insideDiameter = 0.75;
                _outsideDiameter = 1;
                _length = 15;
                _material = 0;
                _partNumber = string.Empty;
                _clipsDistance = 7.5;
                _clipType = 0;
            }
            else
            {
                _insideDiameter = 21;
                _outsideDiameter = 25;
                _length = 3;
                _material = 0;
                _partNumber = string.Empty;
                _clipsDistance = 1.5;
                _clipType = 0;
            }

            // Loading happens before the instance is stored in pipeTypeManager.
            FillDataFromXml();

            pipeTypeManager = this;
        }

        /// <summary>
        /// Clears only the shared reference; the fields of this instance are left as they are.
        /// </summary>
        public void Dispose()
        {
            pipeTypeManager = null;
        }

        #endregion Construction/Destruction

        #region Public methods

        /// <summary>
        /// Clip settings load in their own try, so a failure there does not stop pipe loading; a
        /// failure after ClipsDistance is set but before ClipType leaves only the distance updated.
        /// </summary>
        public void FillDataFromXml()
        {
            try
            {
                //Clips Settings:
                try
                {
                    string strClipsDistance = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.PIPE,
                                                                                  XmlReader.InternalNode.CLIPSPACING);
                    string strClipType = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.PIPE,
                                                                             XmlReader.InternalNode.CLIPTYPE);

                    // Zero or negative values fall back to the unit default through the
                    // ClipsDistance setter.
                    ClipsDistance = Translator.Singleton.DoubleParse(strClipsDistance);
                    ClipType = Translator.Singleton.IntParse(strClipType);
                }
                catch
                {
                }

                string defaultPipe = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.PIPE,
                                                                         XmlReader.InternalNode.DEFAULT);

                // With no configured default pipe, name and dimensions keep their constructor
                // values.
                if (defaultPipe != null)
                {
                    // Name is set before any entry matches, so it changes even when no PIPES entry
                    // matches.
                    Name = defaultPipe;
                    List<string> nodes = XmlReader.Singleton.GetInternalNodes(XmlReader.InternalTitle.PIPES);

                    for (int x = 0; x < nodes.Count; x++)
                    {
                        // Fields are inside diameter, outside diameter, length, name, material and
                        // part number; entries with fewer than six fields are skipped.
                        string[] datas = nodes[x].Split(',');

                        if (datas.Count() >= 6)
                        {
                            // Spaces and case are ignored, so an entry named "ab 16" matches a
                            // default of "AB16"; the break below makes the first match win.
                            if (datas[3].Replace(" ", "").Equals(defaultPipe.Replace(" ", ""),
                                                                 StringComparison.InvariantCultureIgnoreCase))
                            {
                                double insideDiameter = Translator.Singleton.DoubleParse(datas[0]);
                                double outsideDiameter = Translator.Singleton.DoubleParse(datas[1]);
                                double length = Translator.Singleton.DoubleParse(datas[2]);

                                // A value outside the Check range becomes the unit default: a
                                // metric inside diameter of 30 exceeds 24 and becomes 21, although
                                // the setter alone would keep it.
                                if (CheckInsideDiameter(insideDiameter) == ErrorMsg.ErrorType.ERR_NOERROR)
                                {
                                    InsideDiameter = insideDiameter;
                                }
                                else
                                {
                                    if (Translator.Singleton.IsUSLanguage)
                                    {
                                        InsideDiameter = 0.75;
                                    }
                                    else
                                    {
                                        InsideDiameter = 21;
                                    }
                                }

                                if (CheckOutsideDiameter(outsideDiameter) == ErrorMsg.ErrorType.ERR_NOERROR)
                                {
                                    OutsideDiameter = outsideDiameter;
                                }
                                else
                                {
                                    if (Translator.Singleton.IsUSLanguage)
                                    {
                                        OutsideDiameter = 1;
                                    }
                                    else
                                    {
                                        OutsideDiameter = 25;
                                    }
                                }

                                // For example, a US length of 60 exceeds 52.5 and is replaced with
                                // 15.
                                if (CheckPipeLength(length) == ErrorMsg.ErrorType.ERR_NOERROR)
                                {
                                    Length = length;
                                }
                                else
                                {
                                    if (Translator.Singleton.IsUSLanguage)
                                    {
                                        Length = 15;
                                    }
                                    else
                                    {
                                        Length = 3;
                                    }
                                }

                                // If this parse throws, the outer catch ends loading with
                                // diameters and length applied but Material and PartNumber
                                // unchanged.
                                Material = int.Parse(datas[4]);

                                try
                                {
                                    PartNumber = datas[5];
                                }
                                catch
                                {
                                    PartNumber = string.Empty;
                                }

                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        #endregion Public methods

        #region Public properties

        /// <summary>
        /// Codes 2 and 3 give 0.000002; codes 0, 1 and any other value give 0.0000015.
        /// </summary>
        public double PipeRugosity
        {
            get
            {
                switch (Material)
                {
                    case 0:
                        return 0.0000015;
                    case 1:
                        return 0.0000015;
                    case 2:
                        return 0.000002;
                    case 3:
                        return 0.000002;
                    default:
                        return 0.0000015;
                }
            }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public double InsideDiameter
        {
            get { return _insideDiameter; }
            // The unit mode is read on every set and stored values are never converted; US 0.5
            // becomes 0.75, 0.625 is kept, metric 10 becomes 21, and no upper limit applies.
            set
            {
                if (Translator.Singleton.IsUSLanguage)
                {
                    if (value < 0.625)
                    {
                        _insideDiameter = 0.75;
                    }
                    else
                    {
                        _insideDiameter = value;
                    }
                }
                else
                {
                    if (value < 16)
                    {
                        _insideDiameter = 21;
                    }
                    else
                    {
                        _insideDiameter = value;
                    }
                }
            }
        }

        public double OutsideDiameter
        {
            get { return _outsideDiameter; }
            // Same floors as InsideDiameter with defaults 1 and 25; the value is not compared with
            // InsideDiameter.
            set
            {
                if (Translator.Singleton.IsUSLanguage)
                {
                    if (value < 0.625)
                    {
                        _outsideDiameter = 1;
                    }
                    else
                    {
                        _outsideDiameter = value;
                    }
                }
                else
                {
                    if (value < 16)
                    {
                        _outsideDiameter = 25;
                    }
                    else
                    {
                        _outsideDiameter = value;
                    }
                }
            }
        }

        public double Length
        {
            get { return _length; }
            // In US mode 2 becomes 15 because of the 3.28 floor; in metric mode 2 is kept, since
            // the floor is 1.
            set
            {
                if (Translator.Singleton.IsUSLanguage)
                {
                    if (value < 3.28)
                    {
                        _length = 15;
                    }
                    else
                    {
                        _length = value;
                    }
                }
                else
                {
                    if (value < 1)
                    {
                        _length = 3;
                    }
                    else
                    {
                        _length = value;
                    }
                }
            }
        }

        /// <summary>
        /// Read by PipeRugosity; no range is enforced here.
        /// </summary>
        public int Material
        {
            get { return _material; }
            set { _material = value; }
        }

        public string PartNumber
        {
            get { return _partNumber; }
            set { _partNumber = value; }
        }

        public double ClipsDistance
        {
            get { return _clipsDistance; }
            // Any positive value is kept; zero or negative resets to 7.5 in US mode or 1.5
            // otherwise.
            set
            {
                if (value <= 0)
                {
                    if (Translator.Singleton.IsUSLanguage)
                    {
                        _clipsDistance = 7.5;
                    }
                    else
                    {
                        _clipsDistance = 1.5;
                    }
                }
                else
                {
                    _clipsDistance = value;
                }
            }
        }

        public int ClipType
        {
            get { return _clipType; }
            set { _clipType = value; }
        }

        #endregion Public properties

        #region Internal variables

        private string _name;

        private double _insideDiameter;

        private double _outsideDiameter;

        private double _length;

        private int _material;

        private string _partNumber;

        private double _clipsDistance;

        private int _clipType;

        #endregion Internal variables

        #region Validation methods

        /// <summary>
        /// Bounds are inclusive: US accepts 0.625 to 0.945 and metric 16 to 24, so 0.945 passes and
        /// 0.95 fails.
        /// </summary>
        public ErrorMsg.ErrorType CheckInsideDiameter(double insideDiameter)
        {
            if (Translator.Singleton.IsUSLanguage)
            {
                if (insideDiameter > 0.945 || insideDiameter < 0.625)
                {
                    return ErrorMsg.ErrorType.ERR_NEWPIPE_INTERNAL;
                }
            }
            else
            {
                if (insideDiameter > 24 || insideDiameter < 16)
                {
                    return ErrorMsg.ErrorType.ERR_NEWPIPE_INTERNAL;
                }
            }

            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        /// <summary>
        /// Accepts 0.625 to 1.298 in US mode or 16 to 32 otherwise; the lower bound equals the
        /// setter floor, but the upper bound is checked only here.
        /// </summary>
        public ErrorMsg.ErrorType CheckOutsideDiameter(double outsideDiameter)
        {
            if (Translator.Singleton.IsUSLanguage)
            {
                if (outsideDiameter > 1.298 || outsideDiameter < 0.625)
                {
                    return ErrorMsg.ErrorType.ERR_NEWPIPE_OUTSIDEDIAMETER;
                }
            }
            else
            {
                if (outsideDiameter > 32 || outsideDiameter < 16)
                {
                    return ErrorMsg.ErrorType.ERR_NEWPIPE_OUTSIDEDIAMETER;
                }
            }

            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        /// <summary>
        /// Accepts 3.28 to 52.5 in US mode or 1 to 16 otherwise; a metric 16 passes and 16.5
        /// returns ERR_NEWPIPE_LENGTH.
        /// </summary>
        public ErrorMsg.ErrorType CheckPipeLength(double pipeLength)
        {
            if (Translator.Singleton.IsUSLanguage)
            {
                if (pipeLength > 52.5 || pipeLength < 3.28)
                {
                    return ErrorMsg.ErrorType.ERR_NEWPIPE_LENGTH;
                }
            }
            else
            {
                if (pipeLength > 16 || pipeLength < 1)
                {
                    return ErrorMsg.ErrorType.ERR_NEWPIPE_LENGTH;
                }
            }

            return ErrorMsg.ErrorType.ERR_NOERROR;
        }

        #endregion Validation methods
    }
}
