using System;
using System.Windows;
using System.Windows.Documents; // for FlowDocument etc
using System.Windows.Media; // visual, for matrix
using System.Windows.Controls; // for PrintDocumentImageableArea
using System.Windows.Media.Media3D; // media3D for points
using System.Security;
using Microsoft.Win32;

namespace PipeCAD.Core
{
    /// <summary>
    /// General class holding all the common variables needed for PipeCAD
    /// </summary>
    public class Common
    {
        #region GLOBAL FLAGS

        /// <summary>
        /// True if there are any unsaved changes on the drawing
        /// </summary>
        public static bool ProjectChanged;
        #endregion

        #region CONSTANTS

        //Number of recent files used to fill in the recent files menu
        public const int NUM_OF_RECENT_FILES = 10;

        public const int MAXTPIECES = 3;        //The maximum amount of T pieces
        public const int MAXPIPES = 0x64;       //The maximum amount of pipes
        public const int MAXENDCAPS = 11;       //The maximum amount of endcap
        public const int MAXANCILLARIES = 12;   //The maximum amount of ancillaries
        public const double INFINITY = 1e+20;   //A large number representing infinity
        public const int UPM = 10000;           //Update punishment. Optimization factor so the system does not recalculate pipes every loop        
        public const int EX_TPIECE = 1;         //The index of the exhaust pipe T piece
        public const int EX_INTERNAL = 0x8800;  //The internal diameter of the exhaust pipe

        //Constants used as limits for hole sized
        public const int MIN_HOLESIZE = 1;      //The minimum metric hole size. All values in metric are in millimetres
        public const int MAX_HOLESIZE = 8;      //The maximum metric hole size

        //The smallest hole size according to the User Entry screen is 1 mm. This means the
        //smallest hole can also be 0.5 mm. This means that points can be placed on the
        //mid points as well
        //
        //MIN_HOLESIZE		0		1.5 display ==> min hole = 0.5
        //					1		2.5 display ==> min hole = 1.0
        //					2		3.5 display ==> min hole = 1.5  etc
        //
        //MAX_HOLESIZE		0		1.5 display ==> max hole = 0.5
        //					1		2.5 display ==> max hole = 1.0
        //					2		3.5 display ==> max hole = 1.5  etc

        //Constants used as limits for capillary size
        public const int MIN_CAPILLARY_BORE = 1;    //The minimum metric capillary size
        public const int MAX_CAPILLARY_BORE = 8;    //The maximum metric capillary size
        public const int MAX_CAPILLARY_LENGTH = 6;  //The maximum metric capillary length

        //Constants used as limits for bend radii
        public const int MIN_BEND_RADIUS = 19;  //9.5 is the actual pipe internal size with 0.5 clearance and 
                                                // 9 in the diameter of the hole. h/2 = r. Then 19
        public const int MAX_BEND_RADIUS = 100; //The maximum metric bend radius

        //Constants used as limits for point radius
        public const int MIN_POINT_RADIUS = 1;  //The minimum metric point radius
        public const int MAX_POINT_RADIUS = 25; //The maximum metric point radius

        //Constants used as limits for temperature
        public const double MAX_TEMPERATURE = 50.0; //The maximum metric temperature
        public const double MIN_TEMPERATURE = -10.0;//The minimum metric temperature

        //Constants used as limits for pressure
        public const double MAX_PRESSURE = 1100.0;  //The maximum pressure
        public const double MIN_PRESSURE = 700.0;   //The minimum presure

        //Constants used as limits for Subsonic Pipework	
        public const double MIN_US_HOLESIZE = 0.046875; //The minimum non metric hole size
        public const double MAX_US_HOLESIZE = 0.3125;   //The maximum non metric hole size

        //constants used as limits for non metric capillary
        public const double MIN_US_CAPILLARY_BORE = 0.046875;   //The minimum non metric capillary bore
        public const double MAX_US_CAPILLARY_BORE = 0.3125;     //The maximum non metric capillary bore
        public const double MAX_US_CAPILLARY_LENGTH = 19;       //The maximum non metric capillary length

        //Constants used as limits for non metric bend radii
        public const double MIN_US_BEND_RADIUS = 0.75;  //The minimum non metric bend radius
        public const double MAX_US_BEND_RADIUS = 4.0;   //The maximum non metric bend radius

        //Constants used as limits for non metric point radius
        public const double MIN_US_POINT_RADIUS = 1.0;  //The minimum non metric point radius
        public const double MAX_US_POINT_RADIUS = 25.0; //The maximum non metric point radius

        //Constants used as limits for the drawing area
        public const int MIN_AREA_SIZE = 10;    //The minimum area size of the drawing
        public const int MAX_AREA_SIZE = 5000;  //The maximum area size

        //Constants used as limits for snap grid resolution
        public const double MIN_SNAPGRID_RESOLUTION = 0.1;  //The minimum grid resolution
        public const double MAX_SNAPGRID_RESOLUTION = 10.0; //The maximum grid resolution

        public const int MIN_US_AREA_SIZE = 10;
        public const int MAX_US_AREA_SIZE = 16400;  //The maximum non metric area size

        public const double MIN_US_SNAPGRID_RESOLUTION = 0.1;
        public const double MAX_US_SNAPGRID_RESOLUTION = 10.0;


        //Options constraints
        public const int MIN_TOLERANCE = 20;            //The minimum drawing tolerance 
        public const int MAX_TOLERANCE = 100;           //The maximum drawing tolerance 
        public const int MIN_TRANSITTIME = 10;          //The minimum transit time
        public const int MAX_TRANSITTIME = 120;         //The maximum transit time
        public const int MAX_OPTIONS_TRANSITTIME = 240; //The absolute maximum transit time constraint used in options


        public const double MIN_SENSITIVITY = 0.03; //The minimum sensitivity for a standard optical chamber as specified in test report #WE092501
        public const double MAX_SENSITIVITY = 25;   //The maximum sensitivity for a standard optical chamber as specified in test report #WE092501        
        public const double MIN_CHANGESIZE = 0.1;   //The minimum pipe change size
        public const double MAX_CHANGESIZE = 2.0;   //The maximum pipe change size
        public const int MIN_HOLEBALANCE = 80;      //The minimum hole balance.
                                                    //Working range between 0.80-1.20 which can be multiplied 
                                                    //by 100 to get full integer values.
        public const double MIN_US_CHANGESIZE = 0.015;  //The minimum change size in non-metric units
        public const double MAX_US_CHANGESIZE = 0.081;  //The maximum change size in non-metric units

        public const int MAX_CALC_FLOW = 400;           //The maximum calculated flow rate
        public const int MAX_CALC_TRANSITTIME = 960;    //The maximum calculated transit time

        public const double MIN_AUTOHOLE_DISTANCE = 0.1;    //The minimum autohole distance
        public const int MAX_AUTOHOLE_DISTANCE = 50;        //The maximum autohole distance
        public const int MAX_UNDO_OPERATIONS = 10;          //The amount of undo operations allowed

        public const int MIN_INTERNALDIAMETER = 16;         //Internal diameter of the pipe size constraints metric units
        public const int DEFAULT_INTERNALDIAMETER = 21;
        public const int MAX_INTERNALDIAMETER = 24;

        public const int MIN_WALLTHICKNESS = 1;             //Wall thickness of the pipe
        public const int MAX_WALLTHICKNESS = 8;

        public const int MIN_OUTSIDEDIAMETER = 16;          //Outside diameter of the pipe
        public const int DEFAULT_OUTSIDEDIAMETER = 25;
        public const int MAX_OUTSIDEDIAMETER = 32;

        public const int MIN_PIPELENGTH = 1;                //Length of the pipe
        public const int DEFAULT_PIPELENGTH = 3;
        public const int MAX_PIPELENGTH = 16;

        public const double DEFAULT_CLIPSPACING = 1.5;      //Default clip spacing

        //US Units
        public const double MIN_US_INTERNALDIAMETER = 0.625;    //Internal diameter of the pipe size constraints in nonmetric units
        public const double DEFAULT_US_INTERNALDIAMETER = 0.750;
        public const double MAX_US_INTERNALDIAMETER = 0.945;

        public const double MIN_US_WALLTHICKNESS = 0.039;       //Wall thickness of the pipe in non-metric units
        public const double MAX_US_WALLTHICKNESS = 0.156;

        public const double MIN_US_OUTSIDEDIAMETER = 0.625;     //Outside diameter of the pipe in non-metric units
        public const double DEFAULT_US_OUTSIDEDIAMETER = 1.0;
        public const double MAX_US_OUTSIDEDIAMETER = 1.298;

        public const double MIN_US_PIPELENGTH = 3.28;           //The minimum pipelength in non-metric units
        public const double DEFAULT_US_PIPELENGTH = 15;         //The default pipelength in non-metric units
        public const double MAX_US_PIPELENGTH = 52.50;          //The maximum pipelength in non-metric units

        public const double DEFAULT_US_CLIPSPACING = 7.5;       //Default clip spacing in non-metric units

        //Conversion factors
        public const double METERS_2_FEET = 3.2808399;          //Meters to feet
        public const double MMS_2_INCHES = 0.0393700787;        //Millimeters to inches
        public const double LPM_2_CFM = 0.0353146662127;        //Litres per minute to cubic feet per minute

        //Dimensions
        public const int MIN_DIMENSION = 1;     //The minimum area/ruler size
        public const int MAX_DIMENSION = 200;   //The maximum area/ruler size

        //Constants used as limits for Temperature and Pressure 
        public const double TEMP_PRESSURE_K = 0.4;  //If T and P are changed, then sensitivity will be changed by this K factor (0.4)
        public const int MIN_DETECTORHEIGHT = -50;  //The minimum allowable detector height
        public const int MAX_DETECTORHEIGHT = 50;   //The maximum allowable detector height

        //Default values
        public const double CALC_OPTION_TOLERANCE = 95;         //The default tolerance

        public const double CALC_OPTION_CHANGE = 0.5;           //The default change size
        public const double CALC_OPTION_MIN = 2.0;              //The smallest allowable hole diameter default value
        public const double CALC_OPTION_MAX = 8.0;              //The largest allowable hole diameter default value
        public const double CALC_OPTION_TRANSIT = 90.0;         //The default transit time
        public const int CALC_OPTION_ALARMFACTOR = 0;          //1.25 is default alarm factor. Not being used
        public const double CALC_OPTION_ALARMFACTORACTIVATED = 0.0; //This is the activated factor. Not being used
        public const int CALC_OPTION_SPEED = 8;                 //Default calculation speed in loops per second
        public const double CALC_OPTION_SENSITIVITY = 0.003;    //The default sensitivity for a standard detector as specified in test report #WE092501
        public const double CALC_OPTION_NANO_SENSITIVITY = 0.4; //The default sensitivity for a nano-standard detector as specified in Test report #WE130532
        public const double CALC_OPTION_TEMPERATURE = 20.0;     //Default temperature
        public const double CALC_OPTION_PRESSURE = 1013;        //Default pressure

        public const double HOLE_DEFAULT_SIZE = 3.0;            //The default hole size
        public const double ENDCAP_DEFAULT_SIZE = 4.0;          //The default endcap size
        public const double CAPILLARY_DEFAULT_SIZE = 3.0;       //The default capillary hole size in the pipe
        public const double CAPILLARY_DEFAULT_LENGTH = 1.0;     //The default capillary length
        public const double CAPILLARY_DEFAULT_BORE = 7.0;       //The default capillary bore size
        public const double BENDRADIUS_DEFAULT = 19.0;          //The default bend radius
        public const double POINTRADIUS_DEFAULT = 7.0;          //The default point radius

        //Non-Metric
        public const double CALC_US_OPTION_CHANGE = 0.015;  //Non-Metric range for change size. 0.015inch = 0.381mm * 10
        public const double CALC_US_OPTION_MIN = 0.078;     //Non-Metric range for minimum diameter can be 0.0938 or 1/16 not 0.08inch = 2.0mm * 10
        public const double CALC_US_OPTION_MAX = 0.3125;    //Non-Metric range for maximum diameter can be 5/16
        public const double CALC_OPTION_US_SENSITIVITY = 0.0009;    //Non-Metric sensitivity for a standard detector as specified in test report #WE092501
        public const double CALC_OPTION_US_NANO_SENSITIVITY = 0.122;    //Non-Metric sensitivity for a nano-standard detector as specified in Test report #WE130532

        public const double HOLE_US_DEFAULT_SIZE = 0.125;       //Non-Metric Default Hole Size
        public const double ENDCAP_US_DEFAULT_SIZE = 0.156;     //Non-Metric Default Endcap Size
        public const double CAPILLARY_US_DEFAULT_SIZE = 0.125;  //Non-Metric Default Capillary size in pipe
        public const double CAPILLARY_US_DEFAULT_LENGTH = 3.0;  //Non-Metric Default capillary length
        public const double CAPILLARY_US_DEFAULT_BORE = 0.275;  //Non-Metric default capillary bore
        public const double BENDRADIUS_US_DEFAULT = 0.75;       //Non-Metric Default bend radius
        public const double POINTRADIUS_US_DEFAULT = 22;        //Non-Metric Default point radius

        public const string UNTITLED_FILENAME = "untitled.pl";  //Global name for untitled pipelayout
        public const string PIPECAD_TITLE = "PipeCAD";

        //Strings
        public const string SINGLEQUOTE = "'";
        public const string COLON = ":";
        public const string COLON_SPACE = ": ";
        public const string SPACE = " ";
        public const string OPEN_PARENTHESIS = " (";
        public const string CLOSE_PARENTHESIS = ") ";
        public const string HYPHEN = " - ";
        public const string IMAGE_DXF_FILTER = "Image files (*.bmp, *.jpg)|*.bmp;*.jpg|DXF files (*.dxf)|*.dxf";
        public const string DXF_EXTENSION = ".dxf";		
        public const string PIPECAD_FILTER = "Pipe layout (*.pl) | *.pl| DXF file (*.dxf)|*.dxf";
        public const string HTML_FILTER = "Hyper Text Markup Language file (*.html) | *.html";
        public const string HTML_EXTENSION = ".html";
        public const string CSV_FILTER = "Comma Separated Values (*.csv) | *.csv";
        public const string CSV_EXTENSION = ".csv";

        //Views
        public enum View : int
        {
            PLAN_VIEW = 0,
            FRONT_VIEW = 1,
            SIDE_VIEW = 2,
            THREED_VIEW = 3,
            END_OF_VIEWS
        }

        //Layers
        public enum Layer : int
        {
            LAYER_1 = 0,
            LAYER_2 = 1,
            LAYER_3 = 2,
            LAYER_4 = 3,
            EXHAUST_PIPE = 4,
            ALL_LAYERS = 5,
            END_OF_LAYERS = 6
        }
        //Decimal Points
        public const string DECIMAL_ONE = "0.0";
        public const string DECIMAL_TWO = "0.00";
        public const string DECIMAL_THREE = "0.000";
        public const string DECIMAL_FOUR = "0.0000";

        public const string PIPECAD_PRINT = "PipeCAD Results";  //String title for all PipeCAD XPS documents

        //XML Values
        public const string XMLVALUE_0 = "0";
        public const string XMLVALUE_1 = "1";

        //This is used in Pipecount to determine the percentage of total holes
        public const string PERCENTAGE = "%";

        //This is used to determine a number separator such as 5869,16
        public const string COMMA = ",";

        //This is used to determine the decimal symbol such as 5869,16
        public const string DECIMALPOINT = ".";

        public const string HOLE_REFERENCE = "H : ";
        public const string CAPILLARY_REFERENCE = "C : ";
        public const string ENDCAP_REFERENCE = "E : ";
        public const string FONT_ARIAL = "Arial";
        public const string PIPE_REFERENCE = "P : ";
        #endregion
    }
}
