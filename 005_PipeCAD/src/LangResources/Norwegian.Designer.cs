namespace PipeCAD.LangResources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Norwegian {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Norwegian() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PipeCAD.LangResources.Norwegian", typeof(Norwegian).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AAA_LANGUAGE {
            get {
                return ResourceManager.GetString("AAA_LANGUAGE", resourceCulture);
            }
        }
        
        internal static string AAB_HELPFILE {
            get {
                return ResourceManager.GetString("AAB_HELPFILE", resourceCulture);
            }
        }
        
        internal static string AAC_HELPCSHFILE {
            get {
                return ResourceManager.GetString("AAC_HELPCSHFILE", resourceCulture);
            }
        }
        
        internal static string ABOUT_REGISTERED {
            get {
                return ResourceManager.GetString("ABOUT_REGISTERED", resourceCulture);
            }
        }
        
        internal static string ABOUT_RELEASE_VERSION {
            get {
                return ResourceManager.GetString("ABOUT_RELEASE_VERSION", resourceCulture);
            }
        }
        
        internal static string AUTOHOLE_DISTANCE {
            get {
                return ResourceManager.GetString("AUTOHOLE_DISTANCE", resourceCulture);
            }
        }
        
        internal static string AUTOHOLE_EVERY {
            get {
                return ResourceManager.GetString("AUTOHOLE_EVERY", resourceCulture);
            }
        }
        
        internal static string AUTOHOLE_TITLE {
            get {
                return ResourceManager.GetString("AUTOHOLE_TITLE", resourceCulture);
            }
        }
        
        internal static string AUTOHOLE_TYPE {
            get {
                return ResourceManager.GetString("AUTOHOLE_TYPE", resourceCulture);
            }
        }
        
        internal static string AUX_IS_EN54 {
            get {
                return ResourceManager.GetString("AUX_IS_EN54", resourceCulture);
            }
        }
        
        internal static string AUX_IS_IMPERIALUNITS {
            get {
                return ResourceManager.GetString("AUX_IS_IMPERIALUNITS", resourceCulture);
            }
        }
        
        internal static string BOM_DESCRIPTION {
            get {
                return ResourceManager.GetString("BOM_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string BOM_PARTNUMBER {
            get {
                return ResourceManager.GetString("BOM_PARTNUMBER", resourceCulture);
            }
        }
        
        internal static string BOM_QUANTITY {
            get {
                return ResourceManager.GetString("BOM_QUANTITY", resourceCulture);
            }
        }
        
        internal static string BOM_TEXT {
            get {
                return ResourceManager.GetString("BOM_TEXT", resourceCulture);
            }
        }
        
        internal static string BOM_TEXT_MODULASER {
            get {
                return ResourceManager.GetString("BOM_TEXT_MODULASER", resourceCulture);
            }
        }
        
        internal static string BOM_TOTAL {
            get {
                return ResourceManager.GetString("BOM_TOTAL", resourceCulture);
            }
        }
        
        internal static string BOM_TOTALCOST {
            get {
                return ResourceManager.GetString("BOM_TOTALCOST", resourceCulture);
            }
        }
        
        internal static string BOM_UNITCOST {
            get {
                return ResourceManager.GetString("BOM_UNITCOST", resourceCulture);
            }
        }
        
        internal static string CALC_FLOWBALANCE {
            get {
                return ResourceManager.GetString("CALC_FLOWBALANCE", resourceCulture);
            }
        }
        
        internal static string CALC_SETHOLESIZES {
            get {
                return ResourceManager.GetString("CALC_SETHOLESIZES", resourceCulture);
            }
        }
        
        internal static string CALC_TRANSITTIME {
            get {
                return ResourceManager.GetString("CALC_TRANSITTIME", resourceCulture);
            }
        }
        
        internal static string CALC_TYPE {
            get {
                return ResourceManager.GetString("CALC_TYPE", resourceCulture);
            }
        }
        
        internal static string CALCOPTIONS_ALARMFACTOR {
            get {
                return ResourceManager.GetString("CALCOPTIONS_ALARMFACTOR", resourceCulture);
            }
        }
        
        internal static string CALCOPTIONS_BALANCE {
            get {
                return ResourceManager.GetString("CALCOPTIONS_BALANCE", resourceCulture);
            }
        }
        
        internal static string CALCOPTIONS_CHANGEHOLE {
            get {
                return ResourceManager.GetString("CALCOPTIONS_CHANGEHOLE", resourceCulture);
            }
        }
        
        internal static string CALCOPTIONS_DETECTORSENSITIVITY {
            get {
                return ResourceManager.GetString("CALCOPTIONS_DETECTORSENSITIVITY", resourceCulture);
            }
        }
        
        internal static string CALCOPTIONS_HOLESENSITIVITY {
            get {
                return ResourceManager.GetString("CALCOPTIONS_HOLESENSITIVITY", resourceCulture);
            }
        }
        
        internal static string CALCOPTIONS_MAXHOLE {
            get {
                return ResourceManager.GetString("CALCOPTIONS_MAXHOLE", resourceCulture);
            }
        }
        
        internal static string CALCOPTIONS_MAXTRANSIT {
            get {
                return ResourceManager.GetString("CALCOPTIONS_MAXTRANSIT", resourceCulture);
            }
        }
        
        internal static string CALCOPTIONS_MINHOLE {
            get {
                return ResourceManager.GetString("CALCOPTIONS_MINHOLE", resourceCulture);
            }
        }
        
        internal static string CALCOPTIONS_PRESSURE {
            get {
                return ResourceManager.GetString("CALCOPTIONS_PRESSURE", resourceCulture);
            }
        }
        
        internal static string CALCOPTIONS_TEMPERATURE {
            get {
                return ResourceManager.GetString("CALCOPTIONS_TEMPERATURE", resourceCulture);
            }
        }
        
        internal static string CALCOPTIONS_TITLE {
            get {
                return ResourceManager.GetString("CALCOPTIONS_TITLE", resourceCulture);
            }
        }
        
        internal static string CALCULATING_OPERATION {
            get {
                return ResourceManager.GetString("CALCULATING_OPERATION", resourceCulture);
            }
        }
        
        internal static string CALCULATING_WAIT {
            get {
                return ResourceManager.GetString("CALCULATING_WAIT", resourceCulture);
            }
        }
        
        internal static string COLORS_DEFAULT {
            get {
                return ResourceManager.GetString("COLORS_DEFAULT", resourceCulture);
            }
        }
        
        internal static string COLORS_FILL {
            get {
                return ResourceManager.GetString("COLORS_FILL", resourceCulture);
            }
        }
        
        internal static string COLORS_HIGHLIGHT {
            get {
                return ResourceManager.GetString("COLORS_HIGHLIGHT", resourceCulture);
            }
        }
        
        internal static string COLORS_HIGHLIGHTFILL {
            get {
                return ResourceManager.GetString("COLORS_HIGHLIGHTFILL", resourceCulture);
            }
        }
        
        internal static string COLORS_OBJECTWIDTH {
            get {
                return ResourceManager.GetString("COLORS_OBJECTWIDTH", resourceCulture);
            }
        }
        
        internal static string COLORS_STROKETHICKNESS {
            get {
                return ResourceManager.GetString("COLORS_STROKETHICKNESS", resourceCulture);
            }
        }
        
        internal static string COLORS_TITLE {
            get {
                return ResourceManager.GetString("COLORS_TITLE", resourceCulture);
            }
        }
        
        internal static string COMMON_CANCEL {
            get {
                return ResourceManager.GetString("COMMON_CANCEL", resourceCulture);
            }
        }
        
        internal static string COMMON_DEGREES {
            get {
                return ResourceManager.GetString("COMMON_DEGREES", resourceCulture);
            }
        }
        
        internal static string COMMON_FACTORY {
            get {
                return ResourceManager.GetString("COMMON_FACTORY", resourceCulture);
            }
        }
        
        internal static string COMMON_FLOW {
            get {
                return ResourceManager.GetString("COMMON_FLOW", resourceCulture);
            }
        }
        
        internal static string COMMON_HEIGHT {
            get {
                return ResourceManager.GetString("COMMON_HEIGHT", resourceCulture);
            }
        }
        
        internal static string COMMON_HELP {
            get {
                return ResourceManager.GetString("COMMON_HELP", resourceCulture);
            }
        }
        
        internal static string COMMON_LENGTH {
            get {
                return ResourceManager.GetString("COMMON_LENGTH", resourceCulture);
            }
        }
        
        internal static string COMMON_METRES {
            get {
                return ResourceManager.GetString("COMMON_METRES", resourceCulture);
            }
        }
        
        internal static string COMMON_MM {
            get {
                return ResourceManager.GetString("COMMON_MM", resourceCulture);
            }
        }
        
        internal static string COMMON_NEW {
            get {
                return ResourceManager.GetString("COMMON_NEW", resourceCulture);
            }
        }
        
        internal static string COMMON_OBS {
            get {
                return ResourceManager.GetString("COMMON_OBS", resourceCulture);
            }
        }
        
        internal static string COMMON_OK {
            get {
                return ResourceManager.GetString("COMMON_OK", resourceCulture);
            }
        }
        
        internal static string COMMON_PROPERTIES {
            get {
                return ResourceManager.GetString("COMMON_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string COMMON_REMOVE {
            get {
                return ResourceManager.GetString("COMMON_REMOVE", resourceCulture);
            }
        }
        
        internal static string COMMON_SECONDS {
            get {
                return ResourceManager.GetString("COMMON_SECONDS", resourceCulture);
            }
        }
        
        internal static string COMMON_TYPE {
            get {
                return ResourceManager.GetString("COMMON_TYPE", resourceCulture);
            }
        }
        
        internal static string COMMON_WIDTH {
            get {
                return ResourceManager.GetString("COMMON_WIDTH", resourceCulture);
            }
        }
        
        internal static string COMMON_X {
            get {
                return ResourceManager.GetString("COMMON_X", resourceCulture);
            }
        }
        
        internal static string COMMON_X1 {
            get {
                return ResourceManager.GetString("COMMON_X1", resourceCulture);
            }
        }
        
        internal static string COMMON_X2 {
            get {
                return ResourceManager.GetString("COMMON_X2", resourceCulture);
            }
        }
        
        internal static string COMMON_X3 {
            get {
                return ResourceManager.GetString("COMMON_X3", resourceCulture);
            }
        }
        
        internal static string COMMON_Y {
            get {
                return ResourceManager.GetString("COMMON_Y", resourceCulture);
            }
        }
        
        internal static string COMMON_Y1 {
            get {
                return ResourceManager.GetString("COMMON_Y1", resourceCulture);
            }
        }
        
        internal static string COMMON_Y2 {
            get {
                return ResourceManager.GetString("COMMON_Y2", resourceCulture);
            }
        }
        
        internal static string COMMON_Y3 {
            get {
                return ResourceManager.GetString("COMMON_Y3", resourceCulture);
            }
        }
        
        internal static string COMMON_Z {
            get {
                return ResourceManager.GetString("COMMON_Z", resourceCulture);
            }
        }
        
        internal static string COMMON_Z1 {
            get {
                return ResourceManager.GetString("COMMON_Z1", resourceCulture);
            }
        }
        
        internal static string COMMON_Z2 {
            get {
                return ResourceManager.GetString("COMMON_Z2", resourceCulture);
            }
        }
        
        internal static string COMMON_Z3 {
            get {
                return ResourceManager.GetString("COMMON_Z3", resourceCulture);
            }
        }
        
        internal static string DETECTOR_PARAM_DEPTH {
            get {
                return ResourceManager.GetString("DETECTOR_PARAM_DEPTH", resourceCulture);
            }
        }
        
        internal static string DETECTOR_PARAM_HEIGHT {
            get {
                return ResourceManager.GetString("DETECTOR_PARAM_HEIGHT", resourceCulture);
            }
        }
        
        internal static string DETECTOR_PARAM_TITLE {
            get {
                return ResourceManager.GetString("DETECTOR_PARAM_TITLE", resourceCulture);
            }
        }
        
        internal static string DETECTOR_PARAM_WIDTH {
            get {
                return ResourceManager.GetString("DETECTOR_PARAM_WIDTH", resourceCulture);
            }
        }
        
        internal static string DISTANCE {
            get {
                return ResourceManager.GetString("DISTANCE", resourceCulture);
            }
        }
        
        internal static string DRILLSCHEDULE_CAPILLARIES {
            get {
                return ResourceManager.GetString("DRILLSCHEDULE_CAPILLARIES", resourceCulture);
            }
        }
        
        internal static string DRILLSCHEDULE_CAPILLARYLENGTH {
            get {
                return ResourceManager.GetString("DRILLSCHEDULE_CAPILLARYLENGTH", resourceCulture);
            }
        }
        
        internal static string DRILLSCHEDULE_EXCLUDINGENDCAP {
            get {
                return ResourceManager.GetString("DRILLSCHEDULE_EXCLUDINGENDCAP", resourceCulture);
            }
        }
        
        internal static string DRILLSCHEDULE_HOLENUMBER {
            get {
                return ResourceManager.GetString("DRILLSCHEDULE_HOLENUMBER", resourceCulture);
            }
        }
        
        internal static string DRILLSCHEDULE_HOLES {
            get {
                return ResourceManager.GetString("DRILLSCHEDULE_HOLES", resourceCulture);
            }
        }
        
        internal static string DRILLSCHEDULE_HOLESIZE {
            get {
                return ResourceManager.GetString("DRILLSCHEDULE_HOLESIZE", resourceCulture);
            }
        }
        
        internal static string DRILLSCHEDULE_POSITION {
            get {
                return ResourceManager.GetString("DRILLSCHEDULE_POSITION", resourceCulture);
            }
        }
        
        internal static string DRILLSCHEDULE_TYPE {
            get {
                return ResourceManager.GetString("DRILLSCHEDULE_TYPE", resourceCulture);
            }
        }
        
        internal static string DXF_OFFSET {
            get {
                return ResourceManager.GetString("DXF_OFFSET", resourceCulture);
            }
        }
        
        internal static string DXF_SCALE {
            get {
                return ResourceManager.GetString("DXF_SCALE", resourceCulture);
            }
        }
        
        internal static string DXF_SETFROMFILE {
            get {
                return ResourceManager.GetString("DXF_SETFROMFILE", resourceCulture);
            }
        }
        
        internal static string EDIT_BATTERY_TITLE {
            get {
                return ResourceManager.GetString("EDIT_BATTERY_TITLE", resourceCulture);
            }
        }
        
        internal static string EDIT_CAPILLARY_TITLE {
            get {
                return ResourceManager.GetString("EDIT_CAPILLARY_TITLE", resourceCulture);
            }
        }
        
        internal static string EDIT_CONDENSATIONTRAP_TITLE {
            get {
                return ResourceManager.GetString("EDIT_CONDENSATIONTRAP_TITLE", resourceCulture);
            }
        }
        
        internal static string EDIT_DETECTOR_MODE {
            get {
                return ResourceManager.GetString("EDIT_DETECTOR_MODE", resourceCulture);
            }
        }
        
        internal static string EDIT_DETECTOR_TITLE {
            get {
                return ResourceManager.GetString("EDIT_DETECTOR_TITLE", resourceCulture);
            }
        }
        
        internal static string EDIT_DETECTOR_TYPE {
            get {
                return ResourceManager.GetString("EDIT_DETECTOR_TYPE", resourceCulture);
            }
        }
        
        internal static string EDIT_ENDCAP_TITLE {
            get {
                return ResourceManager.GetString("EDIT_ENDCAP_TITLE", resourceCulture);
            }
        }
        
        internal static string EDIT_EXTERNALFILTER_TITLE {
            get {
                return ResourceManager.GetString("EDIT_EXTERNALFILTER_TITLE", resourceCulture);
            }
        }
        
        internal static string EDIT_HEATERBOX_TITLE {
            get {
                return ResourceManager.GetString("EDIT_HEATERBOX_TITLE", resourceCulture);
            }
        }
        
        internal static string EDIT_HOLE_HOLESIZE {
            get {
                return ResourceManager.GetString("EDIT_HOLE_HOLESIZE", resourceCulture);
            }
        }
        
        internal static string EDIT_HOLE_TITLE {
            get {
                return ResourceManager.GetString("EDIT_HOLE_TITLE", resourceCulture);
            }
        }
        
        internal static string EDIT_LABEL_ALIGN {
            get {
                return ResourceManager.GetString("EDIT_LABEL_ALIGN", resourceCulture);
            }
        }
        
        internal static string EDIT_LABEL_ALIGNCENTER {
            get {
                return ResourceManager.GetString("EDIT_LABEL_ALIGNCENTER", resourceCulture);
            }
        }
        
        internal static string EDIT_LABEL_ALIGNLEFT {
            get {
                return ResourceManager.GetString("EDIT_LABEL_ALIGNLEFT", resourceCulture);
            }
        }
        
        internal static string EDIT_LABEL_ALIGNRIGHT {
            get {
                return ResourceManager.GetString("EDIT_LABEL_ALIGNRIGHT", resourceCulture);
            }
        }
        
        internal static string EDIT_LABEL_BOLD {
            get {
                return ResourceManager.GetString("EDIT_LABEL_BOLD", resourceCulture);
            }
        }
        
        internal static string EDIT_LABEL_BORDER {
            get {
                return ResourceManager.GetString("EDIT_LABEL_BORDER", resourceCulture);
            }
        }
        
        internal static string EDIT_LABEL_COLOR {
            get {
                return ResourceManager.GetString("EDIT_LABEL_COLOR", resourceCulture);
            }
        }
        
        internal static string EDIT_LABEL_ITALIC {
            get {
                return ResourceManager.GetString("EDIT_LABEL_ITALIC", resourceCulture);
            }
        }
        
        internal static string EDIT_LABEL_SIZE {
            get {
                return ResourceManager.GetString("EDIT_LABEL_SIZE", resourceCulture);
            }
        }
        
        internal static string EDIT_LABEL_TEXT {
            get {
                return ResourceManager.GetString("EDIT_LABEL_TEXT", resourceCulture);
            }
        }
        
        internal static string EDIT_LABEL_TITLE {
            get {
                return ResourceManager.GetString("EDIT_LABEL_TITLE", resourceCulture);
            }
        }
        
        internal static string EDIT_LABEL_UNDERLINE {
            get {
                return ResourceManager.GetString("EDIT_LABEL_UNDERLINE", resourceCulture);
            }
        }
        
        internal static string EDIT_OUTLINE_TITLE {
            get {
                return ResourceManager.GetString("EDIT_OUTLINE_TITLE", resourceCulture);
            }
        }
        
        internal static string EDIT_PIPE_TITLE {
            get {
                return ResourceManager.GetString("EDIT_PIPE_TITLE", resourceCulture);
            }
        }
        
        internal static string EDIT_PSU_TITLE {
            get {
                return ResourceManager.GetString("EDIT_PSU_TITLE", resourceCulture);
            }
        }
        
        internal static string ERR_AUTOADD_WARNING {
            get {
                return ResourceManager.GetString("ERR_AUTOADD_WARNING", resourceCulture);
            }
        }
        
        internal static string ERR_AUTOHOLE_OBLIQUE {
            get {
                return ResourceManager.GetString("ERR_AUTOHOLE_OBLIQUE", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_BADANCILLARYPOSITION {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_BADANCILLARYPOSITION", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_BADCOORDINATE {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_BADCOORDINATE", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_BADHOLEPOSITION {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_BADHOLEPOSITION", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_CAPILLARYDIAMETER {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_CAPILLARYDIAMETER", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_CAPILLARYLENGTH {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_CAPILLARYLENGTH", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_DETECTORINPLACE {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_DETECTORINPLACE", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_ENDCAPPOSITION {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_ENDCAPPOSITION", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_EXHAUST {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_EXHAUST", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_HOLEATTHEEND {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_HOLEATTHEEND", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_HOLESIZE {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_HOLESIZE", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_MAXCAPILLARIES {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_MAXCAPILLARIES", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_MAXDETECTORS {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_MAXDETECTORS", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_MAXENDCAPS {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_MAXENDCAPS", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_MAXFLOORS {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_MAXFLOORS", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_MAXHOLES {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_MAXHOLES", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_MAXPIPES {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_MAXPIPES", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_MAXTOTALENDCAPS {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_MAXTOTALENDCAPS", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_NUMBEROFDETECTORS {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_NUMBEROFDETECTORS", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_ONEOBJECTONPOS {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_ONEOBJECTONPOS", resourceCulture);
            }
        }
        
        internal static string ERR_CADOBJECT_PIPESNOTALLOWED {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_PIPESNOTALLOWED", resourceCulture);
            }
        }
        
        internal static string ERR_CALC_3TS_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("ERR_CALC_3TS_NOT_ALLOWED", resourceCulture);
            }
        }
        
        internal static string ERR_CALC_FLOWBALANCE {
            get {
                return ResourceManager.GetString("ERR_CALC_FLOWBALANCE", resourceCulture);
            }
        }
        
        internal static string ERR_CALC_HIGHFLOW {
            get {
                return ResourceManager.GetString("ERR_CALC_HIGHFLOW", resourceCulture);
            }
        }
        
        internal static string ERR_CALC_HOLEBALANCE {
            get {
                return ResourceManager.GetString("ERR_CALC_HOLEBALANCE", resourceCulture);
            }
        }
        
        internal static string ERR_CALC_INTERNAL {
            get {
                return ResourceManager.GetString("ERR_CALC_INTERNAL", resourceCulture);
            }
        }
        
        internal static string ERR_CALC_LOWFLOW {
            get {
                return ResourceManager.GetString("ERR_CALC_LOWFLOW", resourceCulture);
            }
        }
        
        internal static string ERR_CALC_MAXTPIECES {
            get {
                return ResourceManager.GetString("ERR_CALC_MAXTPIECES", resourceCulture);
            }
        }
        
        internal static string ERR_CALC_NCHOLES {
            get {
                return ResourceManager.GetString("ERR_CALC_NCHOLES", resourceCulture);
            }
        }
        
        internal static string ERR_CALC_NCPIPES {
            get {
                return ResourceManager.GetString("ERR_CALC_NCPIPES", resourceCulture);
            }
        }
        
        internal static string ERR_CALC_NOCLOSER {
            get {
                return ResourceManager.GetString("ERR_CALC_NOCLOSER", resourceCulture);
            }
        }
        
        internal static string ERR_CALC_NOENDCAP {
            get {
                return ResourceManager.GetString("ERR_CALC_NOENDCAP", resourceCulture);
            }
        }
        
        internal static string ERR_CALC_NOFASTER {
            get {
                return ResourceManager.GetString("ERR_CALC_NOFASTER", resourceCulture);
            }
        }
        
        internal static string ERR_CALC_NOOBJECTSDEFINED {
            get {
                return ResourceManager.GetString("ERR_CALC_NOOBJECTSDEFINED", resourceCulture);
            }
        }
        
        internal static string ERR_CALC_NOPIPES {
            get {
                return ResourceManager.GetString("ERR_CALC_NOPIPES", resourceCulture);
            }
        }
        
        internal static string ERR_CALC_PIPEFLOWRATE {
            get {
                return ResourceManager.GetString("ERR_CALC_PIPEFLOWRATE", resourceCulture);
            }
        }
        
        internal static string ERR_CALC_RESULTS {
            get {
                return ResourceManager.GetString("ERR_CALC_RESULTS", resourceCulture);
            }
        }
        
        internal static string ERR_CALC_TRANSITTIME {
            get {
                return ResourceManager.GetString("ERR_CALC_TRANSITTIME", resourceCulture);
            }
        }
        
        internal static string ERR_CALC_UNDEFINEDDETECTOR {
            get {
                return ResourceManager.GetString("ERR_CALC_UNDEFINEDDETECTOR", resourceCulture);
            }
        }
        
        internal static string ERR_CALC_UNSUPPORTEDANGLE {
            get {
                return ResourceManager.GetString("ERR_CALC_UNSUPPORTEDANGLE", resourceCulture);
            }
        }
        
        internal static string ERR_CALCOPTIONS_ALARMFACTOR {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_ALARMFACTOR", resourceCulture);
            }
        }
        
        internal static string ERR_CALCOPTIONS_CHANGE {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_CHANGE", resourceCulture);
            }
        }
        
        internal static string ERR_CALCOPTIONS_MAX {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_MAX", resourceCulture);
            }
        }
        
        internal static string ERR_CALCOPTIONS_MIN {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_MIN", resourceCulture);
            }
        }
        
        internal static string ERR_CALCOPTIONS_MINMAX {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_MINMAX", resourceCulture);
            }
        }
        
        internal static string ERR_CALCOPTIONS_MS_SENSITIVITY {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_MS_SENSITIVITY", resourceCulture);
            }
        }
        
        internal static string ERR_CALCOPTIONS_NANO_SENSITIVITY {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_NANO_SENSITIVITY", resourceCulture);
            }
        }
        
        internal static string ERR_CALCOPTIONS_NANOALARMFACTOR {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_NANOALARMFACTOR", resourceCulture);
            }
        }
        
        internal static string ERR_CALCOPTIONS_SENSITIVITY {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_SENSITIVITY", resourceCulture);
            }
        }
        
        internal static string ERR_CALCOPTIONS_TOLERANCE {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_TOLERANCE", resourceCulture);
            }
        }
        
        internal static string ERR_CALCOPTIONS_TRANSIT {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_TRANSIT", resourceCulture);
            }
        }
        
        internal static string ERR_DXF_INCORRECTVALUE {
            get {
                return ResourceManager.GetString("ERR_DXF_INCORRECTVALUE", resourceCulture);
            }
        }
        
        internal static string ERR_FASTSETUP_DETECTORHEIGHT {
            get {
                return ResourceManager.GetString("ERR_FASTSETUP_DETECTORHEIGHT", resourceCulture);
            }
        }
        
        internal static string ERR_FASTSETUP_DIMENSION {
            get {
                return ResourceManager.GetString("ERR_FASTSETUP_DIMENSION", resourceCulture);
            }
        }
        
        internal static string ERR_HOLESIZE_BENDRADIUS {
            get {
                return ResourceManager.GetString("ERR_HOLESIZE_BENDRADIUS", resourceCulture);
            }
        }
        
        internal static string ERR_HOLESIZE_CAPILLARYBORE {
            get {
                return ResourceManager.GetString("ERR_HOLESIZE_CAPILLARYBORE", resourceCulture);
            }
        }
        
        internal static string ERR_HOLESIZE_ENDCAPSIZE {
            get {
                return ResourceManager.GetString("ERR_HOLESIZE_ENDCAPSIZE", resourceCulture);
            }
        }
        
        internal static string ERR_HOLESIZE_POINTRADIUS {
            get {
                return ResourceManager.GetString("ERR_HOLESIZE_POINTRADIUS", resourceCulture);
            }
        }
        
        internal static string ERR_IMAGE_ON_HTML {
            get {
                return ResourceManager.GetString("ERR_IMAGE_ON_HTML", resourceCulture);
            }
        }
        
        internal static string ERR_IMPORT_ERROR {
            get {
                return ResourceManager.GetString("ERR_IMPORT_ERROR", resourceCulture);
            }
        }
        
        internal static string ERR_IO_XMLREADPERMISSIONS {
            get {
                return ResourceManager.GetString("ERR_IO_XMLREADPERMISSIONS", resourceCulture);
            }
        }
        
        internal static string ERR_IO_XMLWRITEPERMISSIONS {
            get {
                return ResourceManager.GetString("ERR_IO_XMLWRITEPERMISSIONS", resourceCulture);
            }
        }
        
        internal static string ERR_NEWPIPE_COUNT {
            get {
                return ResourceManager.GetString("ERR_NEWPIPE_COUNT", resourceCulture);
            }
        }
        
        internal static string ERR_NEWPIPE_INTERNAL {
            get {
                return ResourceManager.GetString("ERR_NEWPIPE_INTERNAL", resourceCulture);
            }
        }
        
        internal static string ERR_NEWPIPE_LENGTH {
            get {
                return ResourceManager.GetString("ERR_NEWPIPE_LENGTH", resourceCulture);
            }
        }
        
        internal static string ERR_NEWPIPE_NAME {
            get {
                return ResourceManager.GetString("ERR_NEWPIPE_NAME", resourceCulture);
            }
        }
        
        internal static string ERR_NEWPIPE_OUTSIDEDIAMETER {
            get {
                return ResourceManager.GetString("ERR_NEWPIPE_OUTSIDEDIAMETER", resourceCulture);
            }
        }
        
        internal static string ERR_NEWPIPE_REMOVE {
            get {
                return ResourceManager.GetString("ERR_NEWPIPE_REMOVE", resourceCulture);
            }
        }
        
        internal static string ERR_NEWPIPE_WALL {
            get {
                return ResourceManager.GetString("ERR_NEWPIPE_WALL", resourceCulture);
            }
        }
        
        internal static string ERR_OPEN_UNIT_CHANGED {
            get {
                return ResourceManager.GetString("ERR_OPEN_UNIT_CHANGED", resourceCulture);
            }
        }
        
        internal static string ERR_PRINT_OPENEDFILE {
            get {
                return ResourceManager.GetString("ERR_PRINT_OPENEDFILE", resourceCulture);
            }
        }
        
        internal static string ERR_PROJECT_CHANGED {
            get {
                return ResourceManager.GetString("ERR_PROJECT_CHANGED", resourceCulture);
            }
        }
        
        internal static string ERR_SAVE_OPENFILE {
            get {
                return ResourceManager.GetString("ERR_SAVE_OPENFILE", resourceCulture);
            }
        }
        
        internal static string ERR_SNAPGRID_AREA {
            get {
                return ResourceManager.GetString("ERR_SNAPGRID_AREA", resourceCulture);
            }
        }
        
        internal static string ERR_SNAPGRID_CONTINUE {
            get {
                return ResourceManager.GetString("ERR_SNAPGRID_CONTINUE", resourceCulture);
            }
        }
        
        internal static string ERR_SNAPGRID_DISTANCE {
            get {
                return ResourceManager.GetString("ERR_SNAPGRID_DISTANCE", resourceCulture);
            }
        }
        
        internal static string ERR_SNAPGRID_OBJECTSOUTSIDE {
            get {
                return ResourceManager.GetString("ERR_SNAPGRID_OBJECTSOUTSIDE", resourceCulture);
            }
        }
        
        internal static string ERR_SNAPGRID_SIZE {
            get {
                return ResourceManager.GetString("ERR_SNAPGRID_SIZE", resourceCulture);
            }
        }
        
        internal static string ERR_TREEVIEW_REMOVEDETECTOR {
            get {
                return ResourceManager.GetString("ERR_TREEVIEW_REMOVEDETECTOR", resourceCulture);
            }
        }
        
        internal static string ERR_TREEVIEW_REMOVEFLOOR {
            get {
                return ResourceManager.GetString("ERR_TREEVIEW_REMOVEFLOOR", resourceCulture);
            }
        }
        
        internal static string ERR_UNIT_CHANGED {
            get {
                return ResourceManager.GetString("ERR_UNIT_CHANGED", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_BACK {
            get {
                return ResourceManager.GetString("FASTSETUP_BACK", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_DRAWPIPES {
            get {
                return ResourceManager.GetString("FASTSETUP_DRAWPIPES", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_ENDCAP {
            get {
                return ResourceManager.GetString("FASTSETUP_ENDCAP", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_NEXT {
            get {
                return ResourceManager.GetString("FASTSETUP_NEXT", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_PLACEDET {
            get {
                return ResourceManager.GetString("FASTSETUP_PLACEDET", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_SETHOLES {
            get {
                return ResourceManager.GetString("FASTSETUP_SETHOLES", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_STEP1 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP1", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_STEP10 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP10", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_STEP11 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP11", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_STEP12 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP12", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_STEP3 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP3", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_STEP4_1 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP4_1", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_STEP4_2 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP4_2", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_STEP5 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP5", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_STEP6_1 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP6_1", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_STEP6_2 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP6_2", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_STEP7_1 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP7_1", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_STEP7_2 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP7_2", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_STEP7_3 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP7_3", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_STEP7_4 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP7_4", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_STEP7_5 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP7_5", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_STEP8_2 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP8_2", resourceCulture);
            }
        }
        
        internal static string FASTSETUP_STEP9 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP9", resourceCulture);
            }
        }
        
        internal static string HOLESIZES_BENDRADIUS {
            get {
                return ResourceManager.GetString("HOLESIZES_BENDRADIUS", resourceCulture);
            }
        }
        
        internal static string HOLESIZES_BENDS {
            get {
                return ResourceManager.GetString("HOLESIZES_BENDS", resourceCulture);
            }
        }
        
        internal static string HOLESIZES_BORE {
            get {
                return ResourceManager.GetString("HOLESIZES_BORE", resourceCulture);
            }
        }
        
        internal static string HOLESIZES_CAPILLARIES {
            get {
                return ResourceManager.GetString("HOLESIZES_CAPILLARIES", resourceCulture);
            }
        }
        
        internal static string HOLESIZES_HOLES {
            get {
                return ResourceManager.GetString("HOLESIZES_HOLES", resourceCulture);
            }
        }
        
        internal static string HOLESIZES_POINTRADIUS {
            get {
                return ResourceManager.GetString("HOLESIZES_POINTRADIUS", resourceCulture);
            }
        }
        
        internal static string HOLESIZES_SAMPLING {
            get {
                return ResourceManager.GetString("HOLESIZES_SAMPLING", resourceCulture);
            }
        }
        
        internal static string HOLESIZES_TITLE {
            get {
                return ResourceManager.GetString("HOLESIZES_TITLE", resourceCulture);
            }
        }
        
        internal static string LANG_TITLE {
            get {
                return ResourceManager.GetString("LANG_TITLE", resourceCulture);
            }
        }
        
        internal static string MENU_CLIPBOARD {
            get {
                return ResourceManager.GetString("MENU_CLIPBOARD", resourceCulture);
            }
        }
        
        internal static string MENU_DRAW {
            get {
                return ResourceManager.GetString("MENU_DRAW", resourceCulture);
            }
        }
        
        internal static string MENU_FILE {
            get {
                return ResourceManager.GetString("MENU_FILE", resourceCulture);
            }
        }
        
        internal static string MENU_OPTIONS {
            get {
                return ResourceManager.GetString("MENU_OPTIONS", resourceCulture);
            }
        }
        
        internal static string MENU_TOOLS {
            get {
                return ResourceManager.GetString("MENU_TOOLS", resourceCulture);
            }
        }
        
        internal static string MENU_VIEW {
            get {
                return ResourceManager.GetString("MENU_VIEW", resourceCulture);
            }
        }
        
        internal static string MENUITEM_ABOUT {
            get {
                return ResourceManager.GetString("MENUITEM_ABOUT", resourceCulture);
            }
        }
        
        internal static string MENUITEM_ALLPIPES {
            get {
                return ResourceManager.GetString("MENUITEM_ALLPIPES", resourceCulture);
            }
        }
        
        internal static string MENUITEM_ANCILLARIES {
            get {
                return ResourceManager.GetString("MENUITEM_ANCILLARIES", resourceCulture);
            }
        }
        
        internal static string MENUITEM_ANCILLARY {
            get {
                return ResourceManager.GetString("MENUITEM_ANCILLARY", resourceCulture);
            }
        }
        
        internal static string MENUITEM_AUTOHOLE {
            get {
                return ResourceManager.GetString("MENUITEM_AUTOHOLE", resourceCulture);
            }
        }
        
        internal static string MENUITEM_BATTERIES {
            get {
                return ResourceManager.GetString("MENUITEM_BATTERIES", resourceCulture);
            }
        }
        
        internal static string MENUITEM_BILLOFMATERIALS {
            get {
                return ResourceManager.GetString("MENUITEM_BILLOFMATERIALS", resourceCulture);
            }
        }
        
        internal static string MENUITEM_BURNER {
            get {
                return ResourceManager.GetString("MENUITEM_BURNER", resourceCulture);
            }
        }
        
        internal static string MENUITEM_CALCULATE {
            get {
                return ResourceManager.GetString("MENUITEM_CALCULATE", resourceCulture);
            }
        }
        
        internal static string MENUITEM_CAPILLARY {
            get {
                return ResourceManager.GetString("MENUITEM_CAPILLARY", resourceCulture);
            }
        }
        
        internal static string MENUITEM_CLOSEPROJECT {
            get {
                return ResourceManager.GetString("MENUITEM_CLOSEPROJECT", resourceCulture);
            }
        }
        
        internal static string MENUITEM_COLORS {
            get {
                return ResourceManager.GetString("MENUITEM_COLORS", resourceCulture);
            }
        }
        
        internal static string MENUITEM_CONDENSATIONTRAP {
            get {
                return ResourceManager.GetString("MENUITEM_CONDENSATIONTRAP", resourceCulture);
            }
        }
        
        internal static string MENUITEM_CONTENTS {
            get {
                return ResourceManager.GetString("MENUITEM_CONTENTS", resourceCulture);
            }
        }
        
        internal static string MENUITEM_COPY {
            get {
                return ResourceManager.GetString("MENUITEM_COPY", resourceCulture);
            }
        }
        
        internal static string MENUITEM_CURVE {
            get {
                return ResourceManager.GetString("MENUITEM_CURVE", resourceCulture);
            }
        }
        
        internal static string MENUITEM_CUT {
            get {
                return ResourceManager.GetString("MENUITEM_CUT", resourceCulture);
            }
        }
        
        internal static string MENUITEM_DELETE {
            get {
                return ResourceManager.GetString("MENUITEM_DELETE", resourceCulture);
            }
        }
        
        internal static string MENUITEM_DETECTOR {
            get {
                return ResourceManager.GetString("MENUITEM_DETECTOR", resourceCulture);
            }
        }
        
        internal static string MENUITEM_DRILLSCHEDULE {
            get {
                return ResourceManager.GetString("MENUITEM_DRILLSCHEDULE", resourceCulture);
            }
        }
        
        internal static string MENUITEM_DXF {
            get {
                return ResourceManager.GetString("MENUITEM_DXF", resourceCulture);
            }
        }
        
        internal static string MENUITEM_EDIT {
            get {
                return ResourceManager.GetString("MENUITEM_EDIT", resourceCulture);
            }
        }
        
        internal static string MENUITEM_ENDCAP {
            get {
                return ResourceManager.GetString("MENUITEM_ENDCAP", resourceCulture);
            }
        }
        
        internal static string MENUITEM_EXHAUSTPIPE {
            get {
                return ResourceManager.GetString("MENUITEM_EXHAUSTPIPE", resourceCulture);
            }
        }
        
        internal static string MENUITEM_EXIT {
            get {
                return ResourceManager.GetString("MENUITEM_EXIT", resourceCulture);
            }
        }
        
        internal static string MENUITEM_EXPORT_DXF {
            get {
                return ResourceManager.GetString("MENUITEM_EXPORT_DXF", resourceCulture);
            }
        }
        
        internal static string MENUITEM_EXTERNALFILTER {
            get {
                return ResourceManager.GetString("MENUITEM_EXTERNALFILTER", resourceCulture);
            }
        }
        
        internal static string MENUITEM_FASTSETUP {
            get {
                return ResourceManager.GetString("MENUITEM_FASTSETUP", resourceCulture);
            }
        }
        
        internal static string MENUITEM_FDS {
            get {
                return ResourceManager.GetString("MENUITEM_FDS", resourceCulture);
            }
        }
        
        internal static string MENUITEM_FLOOR {
            get {
                return ResourceManager.GetString("MENUITEM_FLOOR", resourceCulture);
            }
        }
        
        internal static string MENUITEM_FRONTVIEW {
            get {
                return ResourceManager.GetString("MENUITEM_FRONTVIEW", resourceCulture);
            }
        }
        
        internal static string MENUITEM_HEATERBOX {
            get {
                return ResourceManager.GetString("MENUITEM_HEATERBOX", resourceCulture);
            }
        }
        
        internal static string MENUITEM_HOLE {
            get {
                return ResourceManager.GetString("MENUITEM_HOLE", resourceCulture);
            }
        }
        
        internal static string MENUITEM_HOLECALCULATION {
            get {
                return ResourceManager.GetString("MENUITEM_HOLECALCULATION", resourceCulture);
            }
        }
        
        internal static string MENUITEM_HOLESIZES {
            get {
                return ResourceManager.GetString("MENUITEM_HOLESIZES", resourceCulture);
            }
        }
        
        internal static string MENUITEM_LABEL {
            get {
                return ResourceManager.GetString("MENUITEM_LABEL", resourceCulture);
            }
        }
        
        internal static string MENUITEM_LANGUAGE {
            get {
                return ResourceManager.GetString("MENUITEM_LANGUAGE", resourceCulture);
            }
        }
        
        internal static string MENUITEM_LAYOUT {
            get {
                return ResourceManager.GetString("MENUITEM_LAYOUT", resourceCulture);
            }
        }
        
        internal static string MENUITEM_MOVE {
            get {
                return ResourceManager.GetString("MENUITEM_MOVE", resourceCulture);
            }
        }
        
        internal static string MENUITEM_NEW {
            get {
                return ResourceManager.GetString("MENUITEM_NEW", resourceCulture);
            }
        }
        
        internal static string MENUITEM_NEWFLOOR {
            get {
                return ResourceManager.GetString("MENUITEM_NEWFLOOR", resourceCulture);
            }
        }
        
        internal static string MENUITEM_OPEN {
            get {
                return ResourceManager.GetString("MENUITEM_OPEN", resourceCulture);
            }
        }
        
        internal static string MENUITEM_OUTLINE {
            get {
                return ResourceManager.GetString("MENUITEM_OUTLINE", resourceCulture);
            }
        }
        
        internal static string MENUITEM_PASTE {
            get {
                return ResourceManager.GetString("MENUITEM_PASTE", resourceCulture);
            }
        }
        
        internal static string MENUITEM_PERSPECTIVE {
            get {
                return ResourceManager.GetString("MENUITEM_PERSPECTIVE", resourceCulture);
            }
        }
        
        internal static string MENUITEM_PIPE {
            get {
                return ResourceManager.GetString("MENUITEM_PIPE", resourceCulture);
            }
        }
        
        internal static string MENUITEM_PIPE1 {
            get {
                return ResourceManager.GetString("MENUITEM_PIPE1", resourceCulture);
            }
        }
        
        internal static string MENUITEM_PIPE2 {
            get {
                return ResourceManager.GetString("MENUITEM_PIPE2", resourceCulture);
            }
        }
        
        internal static string MENUITEM_PIPE3 {
            get {
                return ResourceManager.GetString("MENUITEM_PIPE3", resourceCulture);
            }
        }
        
        internal static string MENUITEM_PIPE4 {
            get {
                return ResourceManager.GetString("MENUITEM_PIPE4", resourceCulture);
            }
        }
        
        internal static string MENUITEM_PIPESCHEDULE {
            get {
                return ResourceManager.GetString("MENUITEM_PIPESCHEDULE", resourceCulture);
            }
        }
        
        internal static string MENUITEM_PIPETYPE {
            get {
                return ResourceManager.GetString("MENUITEM_PIPETYPE", resourceCulture);
            }
        }
        
        internal static string MENUITEM_PLAN {
            get {
                return ResourceManager.GetString("MENUITEM_PLAN", resourceCulture);
            }
        }
        
        internal static string MENUITEM_POINTRADIUS {
            get {
                return ResourceManager.GetString("MENUITEM_POINTRADIUS", resourceCulture);
            }
        }
        
        internal static string MENUITEM_PRINTPAGE {
            get {
                return ResourceManager.GetString("MENUITEM_PRINTPAGE", resourceCulture);
            }
        }
        
        internal static string MENUITEM_PRINTRUN {
            get {
                return ResourceManager.GetString("MENUITEM_PRINTRUN", resourceCulture);
            }
        }
        
        internal static string MENUITEM_PRINTSETUP {
            get {
                return ResourceManager.GetString("MENUITEM_PRINTSETUP", resourceCulture);
            }
        }
        
        internal static string MENUITEM_PROPERTIES {
            get {
                return ResourceManager.GetString("MENUITEM_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string MENUITEM_PSU {
            get {
                return ResourceManager.GetString("MENUITEM_PSU", resourceCulture);
            }
        }
        
        internal static string MENUITEM_REDO {
            get {
                return ResourceManager.GetString("MENUITEM_REDO", resourceCulture);
            }
        }
        
        internal static string MENUITEM_REFERENCES {
            get {
                return ResourceManager.GetString("MENUITEM_REFERENCES", resourceCulture);
            }
        }
        
        internal static string MENUITEM_REFRESH {
            get {
                return ResourceManager.GetString("MENUITEM_REFRESH", resourceCulture);
            }
        }
        
        internal static string MENUITEM_RENAME {
            get {
                return ResourceManager.GetString("MENUITEM_RENAME", resourceCulture);
            }
        }
        
        internal static string MENUITEM_REPORT {
            get {
                return ResourceManager.GetString("MENUITEM_REPORT", resourceCulture);
            }
        }
        
        internal static string MENUITEM_RESULTS {
            get {
                return ResourceManager.GetString("MENUITEM_RESULTS", resourceCulture);
            }
        }
        
        internal static string MENUITEM_RULERS {
            get {
                return ResourceManager.GetString("MENUITEM_RULERS", resourceCulture);
            }
        }
        
        internal static string MENUITEM_SAVE {
            get {
                return ResourceManager.GetString("MENUITEM_SAVE", resourceCulture);
            }
        }
        
        internal static string MENUITEM_SAVEAS {
            get {
                return ResourceManager.GetString("MENUITEM_SAVEAS", resourceCulture);
            }
        }
        
        internal static string MENUITEM_SELECT {
            get {
                return ResourceManager.GetString("MENUITEM_SELECT", resourceCulture);
            }
        }
        
        internal static string MENUITEM_SELECTALL {
            get {
                return ResourceManager.GetString("MENUITEM_SELECTALL", resourceCulture);
            }
        }
        
        internal static string MENUITEM_SEND {
            get {
                return ResourceManager.GetString("MENUITEM_SEND", resourceCulture);
            }
        }
        
        internal static string MENUITEM_SIDEVIEW {
            get {
                return ResourceManager.GetString("MENUITEM_SIDEVIEW", resourceCulture);
            }
        }
        
        internal static string MENUITEM_SNAPGRID {
            get {
                return ResourceManager.GetString("MENUITEM_SNAPGRID", resourceCulture);
            }
        }
        
        internal static string MENUITEM_SPEED {
            get {
                return ResourceManager.GetString("MENUITEM_SPEED", resourceCulture);
            }
        }
        
        internal static string MENUITEM_SUMMARY {
            get {
                return ResourceManager.GetString("MENUITEM_SUMMARY", resourceCulture);
            }
        }
        
        internal static string MENUITEM_THREED {
            get {
                return ResourceManager.GetString("MENUITEM_THREED", resourceCulture);
            }
        }
        
        internal static string MENUITEM_UNDO {
            get {
                return ResourceManager.GetString("MENUITEM_UNDO", resourceCulture);
            }
        }
        
        internal static string MENUITEM_ZOOM {
            get {
                return ResourceManager.GetString("MENUITEM_ZOOM", resourceCulture);
            }
        }
        
        internal static string MENUITEM_ZOOMIN {
            get {
                return ResourceManager.GetString("MENUITEM_ZOOMIN", resourceCulture);
            }
        }
        
        internal static string MENUITEM_ZOOMOUT {
            get {
                return ResourceManager.GetString("MENUITEM_ZOOMOUT", resourceCulture);
            }
        }
        
        internal static string NEWPIPE_CLIPSPACING {
            get {
                return ResourceManager.GetString("NEWPIPE_CLIPSPACING", resourceCulture);
            }
        }
        
        internal static string NEWPIPE_CLIPTYPE {
            get {
                return ResourceManager.GetString("NEWPIPE_CLIPTYPE", resourceCulture);
            }
        }
        
        internal static string NEWPIPE_INSIDE {
            get {
                return ResourceManager.GetString("NEWPIPE_INSIDE", resourceCulture);
            }
        }
        
        internal static string NEWPIPE_LENGTH {
            get {
                return ResourceManager.GetString("NEWPIPE_LENGTH", resourceCulture);
            }
        }
        
        internal static string NEWPIPE_MATERIAL {
            get {
                return ResourceManager.GetString("NEWPIPE_MATERIAL", resourceCulture);
            }
        }
        
        internal static string NEWPIPE_NAME {
            get {
                return ResourceManager.GetString("NEWPIPE_NAME", resourceCulture);
            }
        }
        
        internal static string NEWPIPE_OUTSIDE {
            get {
                return ResourceManager.GetString("NEWPIPE_OUTSIDE", resourceCulture);
            }
        }
        
        internal static string NEWPIPE_PIPECLIPS {
            get {
                return ResourceManager.GetString("NEWPIPE_PIPECLIPS", resourceCulture);
            }
        }
        
        internal static string NEWPIPE_TITLE {
            get {
                return ResourceManager.GetString("NEWPIPE_TITLE", resourceCulture);
            }
        }
        
        internal static string NEWPIPE_WALL {
            get {
                return ResourceManager.GetString("NEWPIPE_WALL", resourceCulture);
            }
        }
        
        internal static string PIPESCHEDULE_CLIPS {
            get {
                return ResourceManager.GetString("PIPESCHEDULE_CLIPS", resourceCulture);
            }
        }
        
        internal static string PIPESCHEDULE_ENDCAPS {
            get {
                return ResourceManager.GetString("PIPESCHEDULE_ENDCAPS", resourceCulture);
            }
        }
        
        internal static string PIPESCHEDULE_PIPELENGTH {
            get {
                return ResourceManager.GetString("PIPESCHEDULE_PIPELENGTH", resourceCulture);
            }
        }
        
        internal static string PIPESCHEDULE_PIPERUNLENGTH {
            get {
                return ResourceManager.GetString("PIPESCHEDULE_PIPERUNLENGTH", resourceCulture);
            }
        }
        
        internal static string PIPESCHEDULE_SECTION {
            get {
                return ResourceManager.GetString("PIPESCHEDULE_SECTION", resourceCulture);
            }
        }
        
        internal static string PIPESCHEDULE_SOCKETS {
            get {
                return ResourceManager.GetString("PIPESCHEDULE_SOCKETS", resourceCulture);
            }
        }
        
        internal static string PIPESCHEDULE_TITLE {
            get {
                return ResourceManager.GetString("PIPESCHEDULE_TITLE", resourceCulture);
            }
        }
        
        internal static string PIPESCHEDULE_TOTALPIPE {
            get {
                return ResourceManager.GetString("PIPESCHEDULE_TOTALPIPE", resourceCulture);
            }
        }
        
        internal static string PIPETYPE_TITLE {
            get {
                return ResourceManager.GetString("PIPETYPE_TITLE", resourceCulture);
            }
        }
        
        internal static string PRINT_BTN_CHANGE {
            get {
                return ResourceManager.GetString("PRINT_BTN_CHANGE", resourceCulture);
            }
        }
        
        internal static string PRINT_BTN_SET {
            get {
                return ResourceManager.GetString("PRINT_BTN_SET", resourceCulture);
            }
        }
        
        internal static string PRINT_LBL_BIG {
            get {
                return ResourceManager.GetString("PRINT_LBL_BIG", resourceCulture);
            }
        }
        
        internal static string PRINT_LBL_COPIES {
            get {
                return ResourceManager.GetString("PRINT_LBL_COPIES", resourceCulture);
            }
        }
        
        internal static string PRINT_LBL_IN {
            get {
                return ResourceManager.GetString("PRINT_LBL_IN", resourceCulture);
            }
        }
        
        internal static string PRINT_LBL_LESSPAGES {
            get {
                return ResourceManager.GetString("PRINT_LBL_LESSPAGES", resourceCulture);
            }
        }
        
        internal static string PRINT_LBL_MARK {
            get {
                return ResourceManager.GetString("PRINT_LBL_MARK", resourceCulture);
            }
        }
        
        internal static string PRINT_LBL_MOREPAGES {
            get {
                return ResourceManager.GetString("PRINT_LBL_MOREPAGES", resourceCulture);
            }
        }
        
        internal static string PRINT_LBL_OR {
            get {
                return ResourceManager.GetString("PRINT_LBL_OR", resourceCulture);
            }
        }
        
        internal static string PRINT_LBL_ORIENTATION {
            get {
                return ResourceManager.GetString("PRINT_LBL_ORIENTATION", resourceCulture);
            }
        }
        
        internal static string PRINT_LBL_PAGE {
            get {
                return ResourceManager.GetString("PRINT_LBL_PAGE", resourceCulture);
            }
        }
        
        internal static string PRINT_LBL_PAPERSIZE {
            get {
                return ResourceManager.GetString("PRINT_LBL_PAPERSIZE", resourceCulture);
            }
        }
        
        internal static string PRINT_LBL_PRINTER {
            get {
                return ResourceManager.GetString("PRINT_LBL_PRINTER", resourceCulture);
            }
        }
        
        internal static string PRINT_LBL_RANGE {
            get {
                return ResourceManager.GetString("PRINT_LBL_RANGE", resourceCulture);
            }
        }
        
        internal static string PRINT_LBL_SELECT_PRINTER {
            get {
                return ResourceManager.GetString("PRINT_LBL_SELECT_PRINTER", resourceCulture);
            }
        }
        
        internal static string PRINT_LBL_SMALL {
            get {
                return ResourceManager.GetString("PRINT_LBL_SMALL", resourceCulture);
            }
        }
        
        internal static string PRINT_LBL_TO {
            get {
                return ResourceManager.GetString("PRINT_LBL_TO", resourceCulture);
            }
        }
        
        internal static string PRINT_LBL_WAIT {
            get {
                return ResourceManager.GetString("PRINT_LBL_WAIT", resourceCulture);
            }
        }
        
        internal static string PRINT_MENU_ACTUALSIZE {
            get {
                return ResourceManager.GetString("PRINT_MENU_ACTUALSIZE", resourceCulture);
            }
        }
        
        internal static string PRINT_MENU_ALLPAGES {
            get {
                return ResourceManager.GetString("PRINT_MENU_ALLPAGES", resourceCulture);
            }
        }
        
        internal static string PRINT_MENU_CONTENT {
            get {
                return ResourceManager.GetString("PRINT_MENU_CONTENT", resourceCulture);
            }
        }
        
        internal static string PRINT_MENU_LANDSCAPE {
            get {
                return ResourceManager.GetString("PRINT_MENU_LANDSCAPE", resourceCulture);
            }
        }
        
        internal static string PRINT_MENU_PORTRAIT {
            get {
                return ResourceManager.GetString("PRINT_MENU_PORTRAIT", resourceCulture);
            }
        }
        
        internal static string PRINT_OPTION {
            get {
                return ResourceManager.GetString("PRINT_OPTION", resourceCulture);
            }
        }
        
        internal static string PRINT_PREVIEW_TITLE {
            get {
                return ResourceManager.GetString("PRINT_PREVIEW_TITLE", resourceCulture);
            }
        }
        
        internal static string PRINT_PROGRESS_LOADING {
            get {
                return ResourceManager.GetString("PRINT_PROGRESS_LOADING", resourceCulture);
            }
        }
        
        internal static string PRINT_PROGRESS_PAGES {
            get {
                return ResourceManager.GetString("PRINT_PROGRESS_PAGES", resourceCulture);
            }
        }
        
        internal static string PRINT_PROGRESS_PRINTING {
            get {
                return ResourceManager.GetString("PRINT_PROGRESS_PRINTING", resourceCulture);
            }
        }
        
        internal static string PRINT_REQUIRES {
            get {
                return ResourceManager.GetString("PRINT_REQUIRES", resourceCulture);
            }
        }
        
        internal static string PRINT_SCALE_APPLY {
            get {
                return ResourceManager.GetString("PRINT_SCALE_APPLY", resourceCulture);
            }
        }
        
        internal static string PRINT_SIZE {
            get {
                return ResourceManager.GetString("PRINT_SIZE", resourceCulture);
            }
        }
        
        internal static string PRINTER_PRINT {
            get {
                return ResourceManager.GetString("PRINTER_PRINT", resourceCulture);
            }
        }
        
        internal static string PROJ_PROPS_ACCOUNT {
            get {
                return ResourceManager.GetString("PROJ_PROPS_ACCOUNT", resourceCulture);
            }
        }
        
        internal static string PROJ_PROPS_ADDRESS {
            get {
                return ResourceManager.GetString("PROJ_PROPS_ADDRESS", resourceCulture);
            }
        }
        
        internal static string PROJ_PROPS_COMPANY {
            get {
                return ResourceManager.GetString("PROJ_PROPS_COMPANY", resourceCulture);
            }
        }
        
        internal static string PROJ_PROPS_COMPANYNAME {
            get {
                return ResourceManager.GetString("PROJ_PROPS_COMPANYNAME", resourceCulture);
            }
        }
        
        internal static string PROJ_PROPS_CONTACTNAME {
            get {
                return ResourceManager.GetString("PROJ_PROPS_CONTACTNAME", resourceCulture);
            }
        }
        
        internal static string PROJ_PROPS_CONTACTTITLE {
            get {
                return ResourceManager.GetString("PROJ_PROPS_CONTACTTITLE", resourceCulture);
            }
        }
        
        internal static string PROJ_PROPS_DESCRIPTION {
            get {
                return ResourceManager.GetString("PROJ_PROPS_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string PROJ_PROPS_DESIGNER {
            get {
                return ResourceManager.GetString("PROJ_PROPS_DESIGNER", resourceCulture);
            }
        }
        
        internal static string PROJ_PROPS_INSTALLER {
            get {
                return ResourceManager.GetString("PROJ_PROPS_INSTALLER", resourceCulture);
            }
        }
        
        internal static string PROJ_PROPS_LOCATION {
            get {
                return ResourceManager.GetString("PROJ_PROPS_LOCATION", resourceCulture);
            }
        }
        
        internal static string PROJ_PROPS_NAME {
            get {
                return ResourceManager.GetString("PROJ_PROPS_NAME", resourceCulture);
            }
        }
        
        internal static string PROJ_PROPS_NUMBER {
            get {
                return ResourceManager.GetString("PROJ_PROPS_NUMBER", resourceCulture);
            }
        }
        
        internal static string PROJ_PROPS_PHONE {
            get {
                return ResourceManager.GetString("PROJ_PROPS_PHONE", resourceCulture);
            }
        }
        
        internal static string PROJ_PROPS_PROJECT {
            get {
                return ResourceManager.GetString("PROJ_PROPS_PROJECT", resourceCulture);
            }
        }
        
        internal static string PROJ_PROPS_SUMMARY {
            get {
                return ResourceManager.GetString("PROJ_PROPS_SUMMARY", resourceCulture);
            }
        }
        
        internal static string PROJ_PROPS_TITLE {
            get {
                return ResourceManager.GetString("PROJ_PROPS_TITLE", resourceCulture);
            }
        }
        
        internal static string RESULTS_ASPIRATORSPEED {
            get {
                return ResourceManager.GetString("RESULTS_ASPIRATORSPEED", resourceCulture);
            }
        }
        
        internal static string RESULTS_BALANCEHOLES {
            get {
                return ResourceManager.GetString("RESULTS_BALANCEHOLES", resourceCulture);
            }
        }
        
        internal static string RESULTS_BALANCEPIPES {
            get {
                return ResourceManager.GetString("RESULTS_BALANCEPIPES", resourceCulture);
            }
        }
        
        internal static string RESULTS_CLASS {
            get {
                return ResourceManager.GetString("RESULTS_CLASS", resourceCulture);
            }
        }
        
        internal static string RESULTS_DETECTORALARMFACTOR {
            get {
                return ResourceManager.GetString("RESULTS_DETECTORALARMFACTOR", resourceCulture);
            }
        }
        
        internal static string RESULTS_DETECTORSENSITIVITY {
            get {
                return ResourceManager.GetString("RESULTS_DETECTORSENSITIVITY", resourceCulture);
            }
        }
        
        internal static string RESULTS_FLOW {
            get {
                return ResourceManager.GetString("RESULTS_FLOW", resourceCulture);
            }
        }
        
        internal static string RESULTS_FLOWDEVIATION {
            get {
                return ResourceManager.GetString("RESULTS_FLOWDEVIATION", resourceCulture);
            }
        }
        
        internal static string RESULTS_FLOWPERCENTAGE {
            get {
                return ResourceManager.GetString("RESULTS_FLOWPERCENTAGE", resourceCulture);
            }
        }
        
        internal static string RESULTS_FLOWRATE {
            get {
                return ResourceManager.GetString("RESULTS_FLOWRATE", resourceCulture);
            }
        }
        
        internal static string RESULTS_MEANHOLEDEVIATION {
            get {
                return ResourceManager.GetString("RESULTS_MEANHOLEDEVIATION", resourceCulture);
            }
        }
        
        internal static string RESULTS_MEANHOLEFLOW {
            get {
                return ResourceManager.GetString("RESULTS_MEANHOLEFLOW", resourceCulture);
            }
        }
        
        internal static string RESULTS_MEANPIPEDEVIATION {
            get {
                return ResourceManager.GetString("RESULTS_MEANPIPEDEVIATION", resourceCulture);
            }
        }
        
        internal static string RESULTS_NO_CLASS {
            get {
                return ResourceManager.GetString("RESULTS_NO_CLASS", resourceCulture);
            }
        }
        
        internal static string RESULTS_SENSITIVITY {
            get {
                return ResourceManager.GetString("RESULTS_SENSITIVITY", resourceCulture);
            }
        }
        
        internal static string RESULTS_TOTALFLOW {
            get {
                return ResourceManager.GetString("RESULTS_TOTALFLOW", resourceCulture);
            }
        }
        
        internal static string RESULTS_TRANSITTIME {
            get {
                return ResourceManager.GetString("RESULTS_TRANSITTIME", resourceCulture);
            }
        }
        
        internal static string SNAPGRID_AREA {
            get {
                return ResourceManager.GetString("SNAPGRID_AREA", resourceCulture);
            }
        }
        
        internal static string SNAPGRID_DISPLAY {
            get {
                return ResourceManager.GetString("SNAPGRID_DISPLAY", resourceCulture);
            }
        }
        
        internal static string SNAPGRID_PERSIDE {
            get {
                return ResourceManager.GetString("SNAPGRID_PERSIDE", resourceCulture);
            }
        }
        
        internal static string SNAPGRID_SIZE {
            get {
                return ResourceManager.GetString("SNAPGRID_SIZE", resourceCulture);
            }
        }
        
        internal static string WARNING_BALANCE {
            get {
                return ResourceManager.GetString("WARNING_BALANCE", resourceCulture);
            }
        }
        
        internal static string WARNING_LOWFLOW {
            get {
                return ResourceManager.GetString("WARNING_LOWFLOW", resourceCulture);
            }
        }
        
        internal static string WARNING_PIPEBALANCE {
            get {
                return ResourceManager.GetString("WARNING_PIPEBALANCE", resourceCulture);
            }
        }
        
        internal static string WARNING_PIPERUNLENGTH {
            get {
                return ResourceManager.GetString("WARNING_PIPERUNLENGTH", resourceCulture);
            }
        }
        
        internal static string WARNING_TOTALPIPELENGTH {
            get {
                return ResourceManager.GetString("WARNING_TOTALPIPELENGTH", resourceCulture);
            }
        }
        
        internal static string WARNING_TRANSITTIME {
            get {
                return ResourceManager.GetString("WARNING_TRANSITTIME", resourceCulture);
            }
        }
    }
}
