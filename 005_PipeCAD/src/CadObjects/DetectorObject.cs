using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;

using PipeCAD.Core;
using PipeCAD.Misc;
using static PipeCAD.Core.Common;
using PipeCAD.Drawings;

using System.Windows.Shapes;
using System.Windows.Media;
using PipeCAD.Languages;

namespace PipeCAD.CadObjects
{
    public class DetectorObject : CadObject
    {
        public enum detectorType 
        {
            MICRA10,
            MICRA25,
            MICRA100,
            NANO,
            HSSD2,
            EX,
            MULTISENSE,
            UNASSIGNED,
            END_OF_DETECTOR_TYPES
        }

        public static XmlReader.Node GetXMLNode(detectorType type)
        {
            switch (type)
            {
                case (detectorType.HSSD2):
                    return XmlReader.Node.HSSD2;
                case (detectorType.MICRA25):
                    return XmlReader.Node.DET_25;
                case (detectorType.MICRA10):
                    return XmlReader.Node.DET_10;
                case (detectorType.MICRA100):
                    return XmlReader.Node.DET_100;
                case (detectorType.NANO):
                    return XmlReader.Node.NANO;
                case (detectorType.EX):
                    return XmlReader.Node.EX;
                case (detectorType.MULTISENSE):
                    return XmlReader.Node.MODULASER;
            }
            return XmlReader.Node.END_OF_NODES;
        }

        #region Calculation Constants
        //Class A, B and C values.
        public static double[] LowFlowWarning = { 15.95, 15.95, 19.95, 23.95, 29.95, 0, 26.95 };
        public static int[] MaxHoles = { 10, 10, 50, 10, 25, 10, 100 };
        public static int[] NumberOfPipeRuns = { 1, 1, 2, 1,  4,1,1 };
        public static int[] MinAlarmFactor = { 0, 0, 0, 6,0,0, 0 };
        public static int[] MaxAlarmFactor = { 8,8, 8, 9, 8,8, 8 };
        public static double[] MinSensitivity = { 0.3, 0.03, 0.03, 0.4, 0.03, 0.03, 0.003 };
        public static double[] MaxSensitivity = { 25.0, 25.0, 25.0, 25.0, 25.0, 25.0, 25.0 };
        public static double[] MinSensitivity_US = { 0.09, 0.009, 0.009, 0.122,0.009, 0.009, 0.0009 };
        public static double[] MaxSensitivity_US = {7.619, 7.619, 7.619, 7.619,7.619,7.619,7.619};
        public static int[] ClassAHoles = { 2, 10, 20, 2, 20, 0, 20 };
        public static int[] ClassBHoles = { 4, 10, 20, 4, 40, 0, 40 };
        public static int[] ClassCHoles = { 10, 10, 20, 10, 100, 0, 50};
        public static double[] ClassASensitivity = { 0.725, 1.145, 1.145, 1.145, 1.145,1.145, 0.415 };
        public static double[] ClassBSensitivity = { 1.445, 3.405, 3.405, 3.405, 3.405, 3.405, 2.221 };
        public static double[] ClassCSensitivity = { 3.605, 37.005, 37.005, 37.005, 37.005, 37.005, 3.785 };
        public static int[] ClassATransport = { 84, 84, 93, 47, 55, 0, 70 };
        public static int[] ClassBTransport = { 84, 84, 93, 70, 70, 0, 85 };
        public static int[] ClassCTransport = { 84, 84, 93, 97, 82, 0, 95};

        //Constants used to Calculate the Limits of the PipeRuns
        //MICRA 50, MICRA 50, MICRA 100, MICRA 50, MICRA 200, MICRA 50, MICRA 250
        private double[] _piperunLimits = { 50.05, 50.05, 100.05, 50.05, 100.05, 50.05, 250.05 };
        private double[] _maxPipeLimits = { 50.05, 50.05, 100.05, 50.05, 200.05, 50.05, 250.05 };
        private const double MULTISENSE_EQUIVALENT_LENGTH = 0;
        private const double PIPEZFACTOR = 2.38166632;
        private const double HOLEZFACTOR = 0.000189921; 
        private const double CAPILLARYHOLEZFACTOR = 0.000189921; 
        private const double CAPILLARYZFACTOR = 1.229999983; 
        private const double CAPILLARYIMPEDANCE = 6.9132;
        private const int MAXPIPELENGTHFORHOLES = 200;
        private const int STRATOS2MAXHOLES200PLUS = 19;

        // Default internal diameter if no piperun selected
        private const int DEFAULT_INTERNAL_DIAMETER = 20;
        //MI-10 and Micra Ex are all treated as Micra

        // use speed one if nothing else. speeds for Micra 25, Migra 50, Micra 100, Nano, Stratos 2, MI-10, Micra Ex, Multisens

        private int[] _aspiratorSpeeds = { 1, 1, 1, 1, 16, 1, 16 };

        //use Utility speeds if nothing else. speeds for Micra 25, Migra 50, Micra 100, Nano, Stratos 2, MI-10, Micra Ex, Multisens

        private int[] _defaultAspiratorSpeed = { 1, 1, 1, 1, 8, 1, 16 };

        // if not maxed out, hole limits for different detectors
        private const double MIN_HOLE_LIMIT = 1.9;
        private const double MAX_HOLE_LIMIT = 8.0;
        private const double MIN_ENDCAP_LIMIT = 1.9;
        private const double MAX_ENDCAP_LIMIT = 8.0;
        //limits for multisense capillaries
        private const double MIN_CAPILLARY_LIMIT = 1.9;
        private const double MAX_CAPILLARY_LIMIT = 8.0;
        private const double MIN_CAPILLARY_LENGTH_LIMIT = 0.1;
        private const double MAX_CAPILLARY_LENGTH_LIMIT = 6.0;
        private const double MIN_CAPILLARY_BORE_LIMIT = 6.7;
        private const double MAX_CAPILLARY_BORE_LIMIT = 27.0;
        

        //these are the pipeline speed limits for Modulaser
        private double[] _modulaserMaxVZeroValues = {1.24, 2.07, 2.74, 3.52, 3.9, 4.6, 4.93, 5.5, 5.89, 6, 6, 6, 6, 6, 6, 6 };

        //these are pipeline speed limits for hssd2
        private double[] _hssd2MaxVZeroValues = { 2.54, 2.82, 3.1, 3.41, 3.63, 3.88, 4.1, 4.36, 4.56, 4.82, 5.01, 5.24, 5.46, 5.68, 5.86, 6.07 };

        //these are the curve fitting factors for modulaser
        private double[,] _modulaserTrendingCurves = {
											{5.38606366 ,-14.49440031 , 11.00798692 , -7.9971367 , 10.97709438},
											{1.12655425 , -4.84015296 , 3.4171206 , -5.21934131 , 30.81079082},
											{0.11462637 , -1.33550529 , -0.08012009 , -5.18210213 , 59.66855784},
											{1.3350654 , -9.29870554, 15.47465279, -12.36114537 , 91.09851452},
											{0.17121531 , -0.8929944 , -2.98679669 , -1.96904992 ,115.58486997},
											{0.33875486 , -2.57684929 , 1.21076884 , -2.28695848 , 148.5620032},
											{0.16639833 , -1.3302915 , -1.08001853 , -3.28338512 , 181.98014906},
											{0.28116819 , -2.61294221 , 2.71009493 , -3.5159293 , 211.7137498},
											{0.15085397 , -1.39036486 , -0.60016288 , -3.10399502 , 247.64396352},
											{0.09578848 ,-0.81012682, -2.66582645, 0.4062019 , 280.90233618},
											{0.07265073 , -0.67135672 , -2.40928292 , -2.10760675 , 317.91823223},
											{0.03598524, -0.23185411, -4.21131918, 1.05994836, 350.61912396},
											{0.02629236 , -0.10536768, -4.83703067 , 2.12123861, 392.83731044},
											{0.02067412 , -0.05532735, -4.71893876 , 0.68101584 , 427.68917786},
											{0.0146416 ,-0.00530331 , -4.84466333,  0.93831158 ,478.29209659},
											{0.03489724 , -0.37137144 ,-2.80167594 , -2.52074235, 515.5635522}
                                        };
        //these are the curve fitting factors for hssd2
        private double[,] _hssd2TrendingCurves = {
											{-0.78105512 , 2.81074665 , -5.37564751, -2.46192577 , 51.16136829 },
											{-0.30585316 , 1.07849333 , -4.0069717 , -2.88687968 , 63.8344548 },
											{0.23677138, -1.67826238, 0.20570369, -5.19175162, 75.96103152},
											{0.4370042, -2.97590454 , 2.702435, -6.67171203 , 90.49790133},
											{0.18325184, -1.41890063, -0.23614478, -4.97910748, 101.90652223},
											{0.16744837, -1.21265037, -0.90248099 , -5.2789256, 117.532819},
											{-0.03776575 , 0.38754066 , -4.91803228 , -1.88900737, 130.55501024},
											{0.06563792 , -0.43339239 , -2.95773039 , -3.82259323 , 147.68816412},
											{ 0.00323256,  0.06067215,  -4.08037345,  -3.17156804 , 161.17248062},
											{-0.0041407, 0.11075567 , -4.15117285, -3.47560525 , 178.06492433},
											{0.01307942 , -0.04181048, -3.80902844,-3.75554318, 193.23135902},
											{0.02064059 , -0.04752345 , -4.13569591 , -3.43179543, 212.55582944},
											{ 0.03711563 , -0.24568489 , -3.23100288 , -4.84251417, 227.24687811},
											{0.00901493 , 0.06037726 , -4.30116833 , -3.90619628, 244.61714346},
											{-0.02632982 , 0.48727294 , -5.93229334 , -2.23604697, 258.80650057},
											{ 0.015591 ,-0.01026864,-4.17467376,-4.37552184,275.2180084}
                                        }; 

        //these are the curve fitting factors for micra 25
        private double[] _micra25TrendingCurves = { 3.12758649 , -21.37179201 , 44.19910087 , -73.22148033 , 224.81418414 };
        //these are  the curve fitting factors for Nano
        private double[] _nanoTrendingCurves = { 0.65082336 , -6.8210728, 15.57743874 , -22.11245233 , 317.87866367 };

        //these are the curve fitting factors for micra 100
        private double[] _micra100TrendingCurves = { 0.80699408 , -6.53798848, 9.8019706  , -15.05169115 , 220.99266861 };
		#endregion
        //------------------------------------------------PROPERTIES ------------------------------------------------

        //The ChangeHoleSize is the difference between the calculated value of hole size and the actual value. 
        //The calculator only works with discrete hole sizes so the two values may differ on the wider wall.	
        //Alarm factor for alarm calc options to  calculate for Class A, B or C category of detector
        //alarm factor: 0 = A; 5 = A; 6 = B; 8 = C
        //multiply WASD levels by this amount
        private int _alarmFactor;
        public int AlarmFactor
        {
            get { return _alarmFactor; }
            set
            {

                if (value > MaxAlarmFactor[(int)_detType]) value = MaxAlarmFactor[(int)_detType];
                if (value < MinAlarmFactor[(int)_detType]) value = MinAlarmFactor[(int)_detType];
                _alarmFactor = value;
            }
        }

        public int AspiratorSpeed;
        public bool IsOblique; // true if we need to change shape on 3D
        //minimumDifference in balancing calc
        public double BalanceMinLimit;
        public double ChangeHoleSizeBy;
        public double MinHoleSize;
        public double MaxHoleSize;
        public double MaxTransitTime;
        //Sensitivity of the unassociated detector
        //also used in ALARM calculations
        private double _sensitivity;
        public double Sensitivity
        {
            get { return _sensitivity; }
            set
            {
                if (Languages.Translator.Singleton.IsUSLanguage)
                {
                    if (value > MaxSensitivity_US[(int)_detType]) value = MaxSensitivity_US[(int)_detType];
                    if (value < MinSensitivity_US[(int)_detType]) value = MinSensitivity_US[(int)_detType];
                }
                else
                {
                    if (value > MaxSensitivity[(int)_detType]) value = MaxSensitivity[(int)_detType];
                    if (value < MinSensitivity[(int)_detType]) value = MinSensitivity[(int)_detType];
                }
                _sensitivity = value;
            }
        }
        //the Temperature and Pressure varaibles hold values read in from the XML.
        //used if there is no Detector Counter.
        public double Temperature;
        public double Pressure;

        //If the Multisense alarm factor is activated then the spreadsheet will report that the 8 and 9 alarm levels are not supported by the detector and will set the alarm factor to 7.
        //Used in Alarm and Power calculations
        public bool AlarmFactorActivated;
        private detectorType _detType = detectorType.MICRA100;

        private double _equivalentLength;

        //--------------------- INTERNAL FUNCTIONS -------------------
        protected DetectorObject() { }
        #region CTOR Creation

        //--------------------- CTOR Creation -------------------

        //Only Used by the menus in the TopMenu.
        public DetectorObject(Coordinate pos, TreeViewItem layer)
        {
            this.StartPosition = pos;
            this.Layer = layer;
            _detType = detectorType.MICRA100; //to make sure we update the Sensitivity from MicraEx


            this.SetDetectorProperties();

        }

        public void SetDetectorProperties()
        {
            //We initialize all the values according to XML file

            int tmpType;
            if ((int.TryParse(XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.InternalNode.TYPE), out tmpType))
                && (tmpType < (int)detectorType.UNASSIGNED))
                _detType = (detectorType)tmpType;

            if (!int.TryParse(XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, GetXMLNode(this._detType), XmlReader.InternalNode.DEFAULT), out this.PartNumber))
                this.PartNumber = 0;
            
            //Detector Default Objects
            this.AspiratorSpeed = GetDefaultAspiratorSpeed();
            if (CalcOptions.Singleton.AlarmFactor < MinAlarmFactor[(int)_detType])           
                CalcOptions.Singleton.AlarmFactor = MinAlarmFactor[(int)_detType];
            if (Translator.Singleton.IsUSLanguage)
                CalcOptions.Singleton.Sensitivity = MinSensitivity_US[(int)_detType];               
            else
                CalcOptions.Singleton.Sensitivity = MinSensitivity[(int)_detType];             

            this.BalanceMinLimit = CalcOptions.Singleton.BalanceMinLimit;
            this.ChangeHoleSizeBy = CalcOptions.Singleton.HoleSizeChange;
            this.MinHoleSize = CalcOptions.Singleton.MinHoleSize;
            this.MaxHoleSize = CalcOptions.Singleton.MaxHoleSize;
            this.MaxTransitTime = CalcOptions.Singleton.MaxTransitTime;
            this.AlarmFactor = (int)CalcOptions.Singleton.AlarmFactor;
            this.Sensitivity = CalcOptions.Singleton.Sensitivity;
            this.Temperature = CalcOptions.Singleton.Temperature;
            this.Pressure = CalcOptions.Singleton.Pressure;
            this.IsOblique = false;
            this.AlarmFactorActivated = _detType == detectorType.MULTISENSE ? CalcOptions.Singleton.AlarmFactorActivated : false;

            PiperunManager.EnablePipeRunMenus(this);

            
        }

        //Use to Clone a new CadObject, do not modify values in this constructor.
        //No need to paint, that will be done in the Pipecad page.
        private DetectorObject(Coordinate pos, detectorType detType, TreeViewItem layer)
        {
            this.StartPosition = pos;
            this._detType = detType;
            this.Layer = layer;
            this.AspiratorSpeed = GetDefaultAspiratorSpeed();
            PiperunManager.EnablePipeRunMenus(this);
        }
        #endregion 

        public override CadObject Clone()
        {
            return new DetectorObject(this.StartPosition.Clone(), this._detType, this.Layer) 
            {  
                AlarmFactor =           this.AlarmFactor,
                BalanceMinLimit =       this.BalanceMinLimit,
                Sensitivity =           this.Sensitivity,
                Temperature =           this.Temperature,
                Pressure =              this.Pressure,
                AspiratorSpeed =        this.AspiratorSpeed,
                AlarmFactorActivated =  this.AlarmFactorActivated,

                ChangeHoleSizeBy =      this.ChangeHoleSizeBy,
                MaxHoleSize =           this.MaxHoleSize,
                MinHoleSize =           this.MinHoleSize,
                MaxTransitTime =        this.MaxTransitTime,
                IsOblique =             this.IsOblique,
                PartNumber =            this.PartNumber,}; 
        }
        //------------------------------------------------PUBLIC FUNCTIONS---------------------------------------------

        /// <summary>
        /// Should return 8 type of detectos. The type UNASSIGNED is not intended to be used. 
        /// </summary>
        /// <returns>One detector</returns>
        public int GetNumberOfDetectorTypes()
        {
            return 1;
        }

        //Current no more than 7.
        public detectorType GetDetectorType()
        {
            return _detType;
        }
        public void SetDetectorType(detectorType detType)
        {
            try
            {
                if (detType >= detectorType.UNASSIGNED) 
                    return;

                if (_detType != detType)
                {
                    _detType = detType;

                    if (Languages.Translator.Singleton.IsUSLanguage)
                        Sensitivity = MinSensitivity_US[(int)detType];
                    else
                        Sensitivity = MinSensitivity[(int)detType];
                }
                //Store the detector type in the calculation options
                if (CalcOptions.Singleton != null)
                    CalcOptions.Singleton.DetectorType = detType;

                if (_detType != detectorType.MULTISENSE)
                    this.AlarmFactorActivated = false;
                
                //Get the xml default aspirator speed
                this.AspiratorSpeed = GetDefaultAspiratorSpeed();
            }
            catch (Exception exc)
            {
                return;
            }
        }

        public double GetEquivalentLength()
        {
            //Equivalent length doesn't matter for MultiSense detectors.
            if (_detType == detectorType.MULTISENSE)
                return (double)MULTISENSE_EQUIVALENT_LENGTH;

            return _equivalentLength;
        }
        public double GetHoleZFactor()
        {
            return HOLEZFACTOR;
        }
        public int GetAspiratorSpeeds()
        {
            if (_detType >= detectorType.UNASSIGNED)
                return 0;
            return _aspiratorSpeeds[(int)_detType];
        }

        // Get tha default aspirator speed, codified in the XML file.
        public int GetDefaultAspiratorSpeed()
        {
            try
            {
                string speed = "1";
                // Lets get the speed from the XML for each detector
                switch(_detType)
                {
                    case detectorType.HSSD2:
                        speed = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                                         XmlReader.Node.HSSD2, XmlReader.InternalNode.SPEED);
                        break;
                    case detectorType.MULTISENSE:
                        speed = XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS,
                                    XmlReader.Node.MODULASER, XmlReader.InternalNode.SPEED);
                        break;
                }

                //Set the aspirtator speed
                int _aspSpeed;
                if (int.TryParse(speed, out _aspSpeed))
                {
                    // Check if it matches wiith the current detector
                    if (_aspiratorSpeeds[(int)_detType] >= _aspSpeed)
                        return _aspSpeed;
                }

            }
            catch
            {
            }

            // Default values.
            if (_detType < detectorType.UNASSIGNED) 
                return _defaultAspiratorSpeed[(int)_detType];
            
            //For final program this should never happen.
            return 0;
        }

        public double GetMaxPipeRunLength()
        {

            //                     Micra 25, Migra 50, Micra 100, Nano, Stratos, MI-10,      Micra Ex,    Multisens 16 speeds
            if (_detType < detectorType.UNASSIGNED)
                return _piperunLimits[(int)_detType];
            
            return 0;
        }
        public double GetMaxTotalPipeLength()
        {
            //                     Micra 25, Migra 50, Micra 100, Nano, Stratos, MI-10,      Micra Ex,    Multisens 16 speeds
            if (_detType < detectorType.UNASSIGNED)
                return _maxPipeLimits[(int)_detType];
            
            return 0;
        }
        
        public int GetNumberOfPipes()
        {
            //                           Micra 25, Migra 50, Micra 100, Nano, Stratos, MI-10,      Micra Ex,    Multisens 16 speeds
            if (_detType < detectorType.UNASSIGNED)
                return NumberOfPipeRuns[(int)_detType];
            
            return 0;
        }
        public int GetNumberOfHoles(double pipeLength)
        {
            
            if (_detType < detectorType.UNASSIGNED)
            {
                if (_detType == detectorType.HSSD2 && pipeLength > 200)
                    return STRATOS2MAXHOLES200PLUS;
                
                return MaxHoles[(int)_detType];
            }

            return 0;
        }        
        public double GetCapillaryImpedance()
        {
            return CAPILLARYIMPEDANCE;
        }
        public double GetCapillaryHoleZFactor()
        {
            return CAPILLARYHOLEZFACTOR;
        }

        // PIPE CALC SPEC
        public double GetCapillaryZFactor()
        {
            return CAPILLARYZFACTOR;
        }

        /// <summary>
        /// Checks if is spposible to paste a new CadObject at the position specified
        /// </summary>
        /// <param name="coordinate">Position to pate a new CadObject</param>
        /// <returns>Error of paste</returns>
        public Languages.ErrorMsg.ErrorType CheckNewCoordinate(Coordinate coordinate)
        {
            try
            {
                IEnumerable<CadObject> cadObjects = PipeCAD.Core.Pipecad.Singleton.
                        ObjectsDatabase.CadObjectsDatabase.Where<CadObject>(s => s != null && (!(s is Cad2ptObject)));
                foreach (CadObject s in cadObjects)
                {
                    //If there is a position with the same coordinates that what we want to paint
                    if (coordinate.AreEqual(s.StartPosition) && s != this)
                        return Languages.ErrorMsg.ErrorType.ERR_CADOBJECT_ONEOBJECTONPOS;
                }
            }
            catch { }
            //Return that is no errors (could paste)
            return Languages.ErrorMsg.ErrorType.ERR_NOERROR;
        }
        /// <summary>
        /// Get the maximum VZero value for the detector according to the aspirator speed.
        /// </summary>
        /// <param name="aspiratorSpeed">Aspirator speed for the Detector</param>
        /// <returns>The maximum vzero value for that detector speed</returns>
        public double GetMaxVZeroValue(int aspiratorSpeed)
        {
            switch (_detType)
            { 
                case detectorType.HSSD2:
                    return _hssd2MaxVZeroValues[aspiratorSpeed - 1];
               
                //all these have the same calculations.
                case detectorType.MICRA25:
                    return 3.32;
                case detectorType.MICRA10:
                    return 3.32;
                case detectorType.MICRA100:
                    return 4.15;
                case detectorType.NANO:
                    return 5.04;
                case detectorType.EX:
                    return 3.32;

                case detectorType.MULTISENSE:
                    return _modulaserMaxVZeroValues[aspiratorSpeed - 1];
            }

            return 0;
        }
        //Get the type of the object (Multisense, MicraEx, Micra25 etc.).
        //Just for print the name on the title of detector.
        public string GetTypeName()
        {
            try
            {                
                if (this._detType >= detectorType.END_OF_DETECTOR_TYPES)
                    return null;

                XmlReader.Node detectorNode = GetXMLNode(_detType);
                return XmlReader.Singleton.GetProductObject(XmlReader.Singleton.GetIdFromNode(detectorNode), this.PartNumber).Description;
            }
            catch
            {
                return "";
            }
        }
        #region PAINT

        //Draw a Detector
        //Doesn't matter which type of detector are we painting, this is the same object for all of them.
        protected override Shape CreateFigure(Coordinate drawPosition)
        {
            try
            {
            
                //New Polygon
                Polygon _detectorPolygon = new Polygon();

                //get the view corrdinates
                Point _detectorPosition = drawPosition.GetCoordinateFromView(false);

                // Get the real representation of the detector according to zoom
                int _widhtRelatedZoom =Convert.ToInt32(Zoomer.Singleton.Zoom / 20) * ObjectColors.Instance.Detector.Width;
                // Adjust the minimun size to show in order to see it.
                if ( _widhtRelatedZoom < 4 )
                    _widhtRelatedZoom = 4;

                //If isn't in dimetric view, paint the detector like a Rectangle.	
                if (IsOblique && PiperunManager.Singleton.CurrentView == View.THREED_VIEW)
                {
                    _detectorPolygon.Points.Add(new Point(_detectorPosition.X - _widhtRelatedZoom, _detectorPosition.Y));
                    _detectorPolygon.Points.Add(new Point(_detectorPosition.X + _widhtRelatedZoom, _detectorPosition.Y - (2 *_widhtRelatedZoom)));
                    _detectorPolygon.Points.Add(new Point(_detectorPosition.X + _widhtRelatedZoom, _detectorPosition.Y));
                    _detectorPolygon.Points.Add(new Point(_detectorPosition.X - _widhtRelatedZoom, _detectorPosition.Y + (2 * _widhtRelatedZoom)));
                    _detectorPolygon.Points.Add(new Point(_detectorPosition.X - _widhtRelatedZoom, _detectorPosition.Y));
                    
                }
                else
                {
                    //Normal Form
                    _detectorPolygon.Points.Add(new Point(_detectorPosition.X - _widhtRelatedZoom, _detectorPosition.Y - _widhtRelatedZoom));
                    _detectorPolygon.Points.Add(new Point(_detectorPosition.X + _widhtRelatedZoom, _detectorPosition.Y - _widhtRelatedZoom));
                    _detectorPolygon.Points.Add(new Point(_detectorPosition.X + _widhtRelatedZoom, _detectorPosition.Y + _widhtRelatedZoom));
                    _detectorPolygon.Points.Add(new Point(_detectorPosition.X - _widhtRelatedZoom, _detectorPosition.Y + _widhtRelatedZoom));
                    _detectorPolygon.Points.Add(new Point(_detectorPosition.X - _widhtRelatedZoom, _detectorPosition.Y - _widhtRelatedZoom));

                }

                return _detectorPolygon;
            }
            catch
            {
                return null;
            }
        }
        //Should not be called by the Draw functions. It's only directly called by the ChangeProperties windows that modify the color of an object.
        //Do not modify
        public override void PaintObject()
        {
            try
            {
                SolidColorBrush _fillColor;
                SolidColorBrush _borderColor;                
                
                //First we paint it Red or Blue depending if is Highlighted or not
                if (this.IsSelected || this.IsMouseOver)
                {   //Set to Red
                    _borderColor = ObjectColors.Instance.Detector.Highlighted;
                    _fillColor = ObjectColors.Instance.Detector.HighlightedBrush.Clone();
                }
                else
                {   //Set to Blue
                    _borderColor =  ObjectColors.Instance.Detector.DefaultColor;
                    _fillColor = ObjectColors.Instance.Detector.DefaultBrush.Clone();
                }

                //We paint it on DrawingFigure  

                if (this.DrawingFigure != null)
                {
                    // Set the border of the detector
                    this.DrawingFigure.StrokeThickness = ObjectColors.Instance.Detector.StrokeThickness;
                    //make the detector not fully half transparent
                    _fillColor.Opacity = 0.4;
                    // The Borde
                    DrawingFigure.Stroke = _borderColor;
                    // The fill
                    DrawingFigure.Fill = _fillColor;
                }
            }
            catch { return; }
        }
        #endregion

        // pressure/trending curve fitting
        public double GetPressureFromAirSpeed(double airSpeed, int aspiratorSpeed)
        {
            try
            {
                double tempCalc = 0;
                switch (_detType)
                {
                    case detectorType.HSSD2:
                        for (int i = 0; i < 5; i++)
                        {
                            tempCalc = tempCalc + _hssd2TrendingCurves[aspiratorSpeed - 1, i] * Math.Pow(airSpeed, 4 - i);
                        }
                        break;
                    case detectorType.MICRA25:
                        for (int i = 0; i < 5; i++)
                        {
                            tempCalc = tempCalc + _micra25TrendingCurves[i] * Math.Pow(airSpeed, 4 - i);
                        }
                        break;
                    case detectorType.MICRA10:
                        for (int i = 0; i < 5; i++)
                        {
                            tempCalc = tempCalc + _micra25TrendingCurves[i] * Math.Pow(airSpeed, 4 - i);
                        }
                        break;
                    case detectorType.MICRA100:
                        for (int i = 0; i < 5; i++)
                        {
                            tempCalc = tempCalc + _micra100TrendingCurves[i] * Math.Pow(airSpeed, 4 - i);
                        }
                        break;
                    case detectorType.NANO:
                        for (int i = 0; i < 5; i++)
                        {
                            tempCalc = tempCalc + _nanoTrendingCurves[i] * Math.Pow(airSpeed, 4 - i);
                        }
                        break;
                    case detectorType.EX:
                        for (int i = 0; i < 5; i++)
                        {
                            tempCalc = tempCalc + _micra25TrendingCurves[i] * Math.Pow(airSpeed, 4 - i);
                        }
                        break;
                    case detectorType.MULTISENSE:
                        for (int i = 0; i < 5; i++)
                        {
                            tempCalc = tempCalc + _modulaserTrendingCurves[aspiratorSpeed - 1, i] * Math.Pow(airSpeed, 4 - i);
                        }
                        break;
                    default:
                        return 0;
                }

                return tempCalc;
            }
            catch
            {
                return 0;
            }
        }

        // Function to Check if is posible to move the CadObject and where    
        public Coordinate ShouldItMove()
        {
            try
            {
                Coordinate mousePosition = null;

                if (Snapgrid.Singleton.NonSelectedMouseMoveXYZPosition(StartPosition, ref mousePosition))
                    return StartPosition.GetDelta(mousePosition);
            }
            catch
            {
            }
            return null;
        }
    }

}
