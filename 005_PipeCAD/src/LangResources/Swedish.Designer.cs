namespace PipeCAD.LangResources {
    /// <summary>
    ///   En strongly-typed resursklass för att söka efter lokaliserade strängar osv.
    /// </summary>
    // Den här klassen har genererats automatiskt av klassen StronglyTypedResourceBuilder
    // -klassen via ett verktyg som heter ResGen eller Visual Studio. 
    // För att lägga till eller ta bort en medlem, redigera .ResX-filen och kör sedan ResGen
    // med /str-alternativet, eller skapa om VS-projektet.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Swedish {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Swedish() {
        }
        
        /// <summary>
        ///   Returnerar den cachelagrade ResourceManager-instans som använts av den här klassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PipeCAD.LangResources.Swedish", typeof(Swedish).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Åsidosätter den aktuella trådens CurrentUICulture-egenskap för alla
        ///   resursuppslagningar med hjälp av den här strongly typed resursklassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar sv-se.
        /// </summary>
        internal static string AAA_LANGUAGE {
            get {
                return ResourceManager.GetString("AAA_LANGUAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar \Tests\Help\pipecad3.chm.
        /// </summary>
        internal static string AAB_HELPFILE {
            get {
                return ResourceManager.GetString("AAB_HELPFILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar \Tests\Help\pipecadcsh.chm.
        /// </summary>
        internal static string AAC_HELPCSHFILE {
            get {
                return ResourceManager.GetString("AAC_HELPCSHFILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Följande upphovsman är registrerad med programmet:.
        /// </summary>
        internal static string ABOUT_REGISTERED {
            get {
                return ResourceManager.GetString("ABOUT_REGISTERED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Releaseversionen är .
        /// </summary>
        internal static string ABOUT_RELEASE_VERSION {
            get {
                return ResourceManager.GetString("ABOUT_RELEASE_VERSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Avstånd.
        /// </summary>
        internal static string AUTOHOLE_DISTANCE {
            get {
                return ResourceManager.GetString("AUTOHOLE_DISTANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Rad.
        /// </summary>
        internal static string AUTOHOLE_EVERY {
            get {
                return ResourceManager.GetString("AUTOHOLE_EVERY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Generera hål.
        /// </summary>
        internal static string AUTOHOLE_TITLE {
            get {
                return ResourceManager.GetString("AUTOHOLE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Typ.
        /// </summary>
        internal static string AUTOHOLE_TYPE {
            get {
                return ResourceManager.GetString("AUTOHOLE_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Visa detektorinställningar som EN54.
        /// </summary>
        internal static string AUX_IS_EN54 {
            get {
                return ResourceManager.GetString("AUX_IS_EN54", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Visa inch.
        /// </summary>
        internal static string AUX_IS_IMPERIALUNITS {
            get {
                return ResourceManager.GetString("AUX_IS_IMPERIALUNITS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Beskrivning.
        /// </summary>
        internal static string BOM_DESCRIPTION {
            get {
                return ResourceManager.GetString("BOM_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Artikelnr.
        /// </summary>
        internal static string BOM_PARTNUMBER {
            get {
                return ResourceManager.GetString("BOM_PARTNUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Styck.
        /// </summary>
        internal static string BOM_QUANTITY {
            get {
                return ResourceManager.GetString("BOM_QUANTITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Material.
        /// </summary>
        internal static string BOM_TEXT {
            get {
                return ResourceManager.GetString("BOM_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar MltpL diameter.
        /// </summary>
        internal static string BOM_TEXT_MODULASER {
            get {
                return ResourceManager.GetString("BOM_TEXT_MODULASER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Summa.
        /// </summary>
        internal static string BOM_TOTAL {
            get {
                return ResourceManager.GetString("BOM_TOTAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Ink.moms.
        /// </summary>
        internal static string BOM_TOTALCOST {
            get {
                return ResourceManager.GetString("BOM_TOTALCOST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Pris/st.
        /// </summary>
        internal static string BOM_UNITCOST {
            get {
                return ResourceManager.GetString("BOM_UNITCOST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Kontrollera flödesobalanser.
        /// </summary>
        internal static string CALC_FLOWBALANCE {
            get {
                return ResourceManager.GetString("CALC_FLOWBALANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Sätt hålstorlekar automatiskt till att uppnå jämn fördelning.
        /// </summary>
        internal static string CALC_SETHOLESIZES {
            get {
                return ResourceManager.GetString("CALC_SETHOLESIZES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Inkludera transittid i beräkningen.
        /// </summary>
        internal static string CALC_TRANSITTIME {
            get {
                return ResourceManager.GetString("CALC_TRANSITTIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Typ av beräkning - ISO-standard.
        /// </summary>
        internal static string CALC_TYPE {
            get {
                return ResourceManager.GetString("CALC_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Larmfaktor.
        /// </summary>
        internal static string CALCOPTIONS_ALARMFACTOR {
            get {
                return ResourceManager.GetString("CALCOPTIONS_ALARMFACTOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Tillåtlig obalans.
        /// </summary>
        internal static string CALCOPTIONS_BALANCE {
            get {
                return ResourceManager.GetString("CALCOPTIONS_BALANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Byt hål vid flödesändring - mm³/s.
        /// </summary>
        internal static string CALCOPTIONS_CHANGEHOLE {
            get {
                return ResourceManager.GetString("CALCOPTIONS_CHANGEHOLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Detektorkänslighet.
        /// </summary>
        internal static string CALCOPTIONS_DETECTORSENSITIVITY {
            get {
                return ResourceManager.GetString("CALCOPTIONS_DETECTORSENSITIVITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Hålkänslighet.
        /// </summary>
        internal static string CALCOPTIONS_HOLESENSITIVITY {
            get {
                return ResourceManager.GetString("CALCOPTIONS_HOLESENSITIVITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Största hålstorlek.
        /// </summary>
        internal static string CALCOPTIONS_MAXHOLE {
            get {
                return ResourceManager.GetString("CALCOPTIONS_MAXHOLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Högsta transittid.
        /// </summary>
        internal static string CALCOPTIONS_MAXTRANSIT {
            get {
                return ResourceManager.GetString("CALCOPTIONS_MAXTRANSIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Minsta hålstorlek.
        /// </summary>
        internal static string CALCOPTIONS_MINHOLE {
            get {
                return ResourceManager.GetString("CALCOPTIONS_MINHOLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Lufttryck.
        /// </summary>
        internal static string CALCOPTIONS_PRESSURE {
            get {
                return ResourceManager.GetString("CALCOPTIONS_PRESSURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Temperatur (°C).
        /// </summary>
        internal static string CALCOPTIONS_TEMPERATURE {
            get {
                return ResourceManager.GetString("CALCOPTIONS_TEMPERATURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Beräkningsalternativ - EN54.
        /// </summary>
        internal static string CALCOPTIONS_TITLE {
            get {
                return ResourceManager.GetString("CALCOPTIONS_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Beräkning för.
        /// </summary>
        internal static string CALCULATING_OPERATION {
            get {
                return ResourceManager.GetString("CALCULATING_OPERATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Vänligen vänta ....
        /// </summary>
        internal static string CALCULATING_WAIT {
            get {
                return ResourceManager.GetString("CALCULATING_WAIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Förvald.
        /// </summary>
        internal static string COLORS_DEFAULT {
            get {
                return ResourceManager.GetString("COLORS_DEFAULT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Fyllning.
        /// </summary>
        internal static string COLORS_FILL {
            get {
                return ResourceManager.GetString("COLORS_FILL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Markerad.
        /// </summary>
        internal static string COLORS_HIGHLIGHT {
            get {
                return ResourceManager.GetString("COLORS_HIGHLIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Fyllning markerad.
        /// </summary>
        internal static string COLORS_HIGHLIGHTFILL {
            get {
                return ResourceManager.GetString("COLORS_HIGHLIGHTFILL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Objektbredd.
        /// </summary>
        internal static string COLORS_OBJECTWIDTH {
            get {
                return ResourceManager.GetString("COLORS_OBJECTWIDTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Linjetjocklek.
        /// </summary>
        internal static string COLORS_STROKETHICKNESS {
            get {
                return ResourceManager.GetString("COLORS_STROKETHICKNESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Färginställningar.
        /// </summary>
        internal static string COLORS_TITLE {
            get {
                return ResourceManager.GetString("COLORS_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Avbryt.
        /// </summary>
        internal static string COMMON_CANCEL {
            get {
                return ResourceManager.GetString("COMMON_CANCEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Grader.
        /// </summary>
        internal static string COMMON_DEGREES {
            get {
                return ResourceManager.GetString("COMMON_DEGREES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Fabrik.
        /// </summary>
        internal static string COMMON_FACTORY {
            get {
                return ResourceManager.GetString("COMMON_FACTORY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Flöde.
        /// </summary>
        internal static string COMMON_FLOW {
            get {
                return ResourceManager.GetString("COMMON_FLOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Höjd.
        /// </summary>
        internal static string COMMON_HEIGHT {
            get {
                return ResourceManager.GetString("COMMON_HEIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Hjälp.
        /// </summary>
        internal static string COMMON_HELP {
            get {
                return ResourceManager.GetString("COMMON_HELP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Längd.
        /// </summary>
        internal static string COMMON_LENGTH {
            get {
                return ResourceManager.GetString("COMMON_LENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Meter.
        /// </summary>
        internal static string COMMON_METRES {
            get {
                return ResourceManager.GetString("COMMON_METRES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar mm.
        /// </summary>
        internal static string COMMON_MM {
            get {
                return ResourceManager.GetString("COMMON_MM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Nytt.
        /// </summary>
        internal static string COMMON_NEW {
            get {
                return ResourceManager.GetString("COMMON_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Observation.
        /// </summary>
        internal static string COMMON_OBS {
            get {
                return ResourceManager.GetString("COMMON_OBS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Ok.
        /// </summary>
        internal static string COMMON_OK {
            get {
                return ResourceManager.GetString("COMMON_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Egenskaper.
        /// </summary>
        internal static string COMMON_PROPERTIES {
            get {
                return ResourceManager.GetString("COMMON_PROPERTIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Ta bort.
        /// </summary>
        internal static string COMMON_REMOVE {
            get {
                return ResourceManager.GetString("COMMON_REMOVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Sekunder.
        /// </summary>
        internal static string COMMON_SECONDS {
            get {
                return ResourceManager.GetString("COMMON_SECONDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Typ.
        /// </summary>
        internal static string COMMON_TYPE {
            get {
                return ResourceManager.GetString("COMMON_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Bredd.
        /// </summary>
        internal static string COMMON_WIDTH {
            get {
                return ResourceManager.GetString("COMMON_WIDTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar X.
        /// </summary>
        internal static string COMMON_X {
            get {
                return ResourceManager.GetString("COMMON_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar X1.
        /// </summary>
        internal static string COMMON_X1 {
            get {
                return ResourceManager.GetString("COMMON_X1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar X2.
        /// </summary>
        internal static string COMMON_X2 {
            get {
                return ResourceManager.GetString("COMMON_X2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar X3.
        /// </summary>
        internal static string COMMON_X3 {
            get {
                return ResourceManager.GetString("COMMON_X3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Y.
        /// </summary>
        internal static string COMMON_Y {
            get {
                return ResourceManager.GetString("COMMON_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Y1.
        /// </summary>
        internal static string COMMON_Y1 {
            get {
                return ResourceManager.GetString("COMMON_Y1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Y2.
        /// </summary>
        internal static string COMMON_Y2 {
            get {
                return ResourceManager.GetString("COMMON_Y2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Y3.
        /// </summary>
        internal static string COMMON_Y3 {
            get {
                return ResourceManager.GetString("COMMON_Y3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Z.
        /// </summary>
        internal static string COMMON_Z {
            get {
                return ResourceManager.GetString("COMMON_Z", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Z1.
        /// </summary>
        internal static string COMMON_Z1 {
            get {
                return ResourceManager.GetString("COMMON_Z1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Z2.
        /// </summary>
        internal static string COMMON_Z2 {
            get {
                return ResourceManager.GetString("COMMON_Z2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Z3.
        /// </summary>
        internal static string COMMON_Z3 {
            get {
                return ResourceManager.GetString("COMMON_Z3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Kanaldetektor - djup.
        /// </summary>
        internal static string DETECTOR_PARAM_DEPTH {
            get {
                return ResourceManager.GetString("DETECTOR_PARAM_DEPTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Kanaldetektor - höjd.
        /// </summary>
        internal static string DETECTOR_PARAM_HEIGHT {
            get {
                return ResourceManager.GetString("DETECTOR_PARAM_HEIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Detektorparametrar.
        /// </summary>
        internal static string DETECTOR_PARAM_TITLE {
            get {
                return ResourceManager.GetString("DETECTOR_PARAM_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Kanaldetektor - bredd.
        /// </summary>
        internal static string DETECTOR_PARAM_WIDTH {
            get {
                return ResourceManager.GetString("DETECTOR_PARAM_WIDTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Avstånd.
        /// </summary>
        internal static string DISTANCE {
            get {
                return ResourceManager.GetString("DISTANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Borrlista - kapillärrör.
        /// </summary>
        internal static string DRILLSCHEDULE_CAPILLARIES {
            get {
                return ResourceManager.GetString("DRILLSCHEDULE_CAPILLARIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Kapillärlängd.
        /// </summary>
        internal static string DRILLSCHEDULE_CAPILLARYLENGTH {
            get {
                return ResourceManager.GetString("DRILLSCHEDULE_CAPILLARYLENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Exkludering av röravslut.
        /// </summary>
        internal static string DRILLSCHEDULE_EXCLUDINGENDCAP {
            get {
                return ResourceManager.GetString("DRILLSCHEDULE_EXCLUDINGENDCAP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Hålnummer.
        /// </summary>
        internal static string DRILLSCHEDULE_HOLENUMBER {
            get {
                return ResourceManager.GetString("DRILLSCHEDULE_HOLENUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Borrlista - hål.
        /// </summary>
        internal static string DRILLSCHEDULE_HOLES {
            get {
                return ResourceManager.GetString("DRILLSCHEDULE_HOLES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Hålstorlek.
        /// </summary>
        internal static string DRILLSCHEDULE_HOLESIZE {
            get {
                return ResourceManager.GetString("DRILLSCHEDULE_HOLESIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Positioner.
        /// </summary>
        internal static string DRILLSCHEDULE_POSITION {
            get {
                return ResourceManager.GetString("DRILLSCHEDULE_POSITION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Typ.
        /// </summary>
        internal static string DRILLSCHEDULE_TYPE {
            get {
                return ResourceManager.GetString("DRILLSCHEDULE_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Förskjutning.
        /// </summary>
        internal static string DXF_OFFSET {
            get {
                return ResourceManager.GetString("DXF_OFFSET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Skala.
        /// </summary>
        internal static string DXF_SCALE {
            get {
                return ResourceManager.GetString("DXF_SCALE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Hämta koordinaterna från filen.
        /// </summary>
        internal static string DXF_SETFROMFILE {
            get {
                return ResourceManager.GetString("DXF_SETFROMFILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Redigera batterier.
        /// </summary>
        internal static string EDIT_BATTERIES_TITLE {
            get {
                return ResourceManager.GetString("EDIT_BATTERIES_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Redaigera batteri.
        /// </summary>
        internal static string EDIT_BATTERY_TITLE {
            get {
                return ResourceManager.GetString("EDIT_BATTERY_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Redigera kapillärrör.
        /// </summary>
        internal static string EDIT_CAPILLARY_TITLE {
            get {
                return ResourceManager.GetString("EDIT_CAPILLARY_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Redigera kondens.
        /// </summary>
        internal static string EDIT_CONDENSATIONTRAP_TITLE {
            get {
                return ResourceManager.GetString("EDIT_CONDENSATIONTRAP_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Detektorläge.
        /// </summary>
        internal static string EDIT_DETECTOR_MODE {
            get {
                return ResourceManager.GetString("EDIT_DETECTOR_MODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Redigera detector.
        /// </summary>
        internal static string EDIT_DETECTOR_TITLE {
            get {
                return ResourceManager.GetString("EDIT_DETECTOR_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Detektortyp.
        /// </summary>
        internal static string EDIT_DETECTOR_TYPE {
            get {
                return ResourceManager.GetString("EDIT_DETECTOR_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Röravslut.
        /// </summary>
        internal static string EDIT_ENDCAP_TITLE {
            get {
                return ResourceManager.GetString("EDIT_ENDCAP_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Redigera externt filter.
        /// </summary>
        internal static string EDIT_EXTERNALFILTER_TITLE {
            get {
                return ResourceManager.GetString("EDIT_EXTERNALFILTER_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Redigera värmelåda.
        /// </summary>
        internal static string EDIT_HEATERBOX_TITLE {
            get {
                return ResourceManager.GetString("EDIT_HEATERBOX_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Hålstorlek.
        /// </summary>
        internal static string EDIT_HOLE_HOLESIZE {
            get {
                return ResourceManager.GetString("EDIT_HOLE_HOLESIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Qredigera hål.
        /// </summary>
        internal static string EDIT_HOLE_TITLE {
            get {
                return ResourceManager.GetString("EDIT_HOLE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Placering.
        /// </summary>
        internal static string EDIT_LABEL_ALIGN {
            get {
                return ResourceManager.GetString("EDIT_LABEL_ALIGN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Centrerad.
        /// </summary>
        internal static string EDIT_LABEL_ALIGNCENTER {
            get {
                return ResourceManager.GetString("EDIT_LABEL_ALIGNCENTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Vänster.
        /// </summary>
        internal static string EDIT_LABEL_ALIGNLEFT {
            get {
                return ResourceManager.GetString("EDIT_LABEL_ALIGNLEFT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Höger.
        /// </summary>
        internal static string EDIT_LABEL_ALIGNRIGHT {
            get {
                return ResourceManager.GetString("EDIT_LABEL_ALIGNRIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Fetstil.
        /// </summary>
        internal static string EDIT_LABEL_BOLD {
            get {
                return ResourceManager.GetString("EDIT_LABEL_BOLD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Ram.
        /// </summary>
        internal static string EDIT_LABEL_BORDER {
            get {
                return ResourceManager.GetString("EDIT_LABEL_BORDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Färg.
        /// </summary>
        internal static string EDIT_LABEL_COLOR {
            get {
                return ResourceManager.GetString("EDIT_LABEL_COLOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Kursiv.
        /// </summary>
        internal static string EDIT_LABEL_ITALIC {
            get {
                return ResourceManager.GetString("EDIT_LABEL_ITALIC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Storlek.
        /// </summary>
        internal static string EDIT_LABEL_SIZE {
            get {
                return ResourceManager.GetString("EDIT_LABEL_SIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Text.
        /// </summary>
        internal static string EDIT_LABEL_TEXT {
            get {
                return ResourceManager.GetString("EDIT_LABEL_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Redigera beskrivning.
        /// </summary>
        internal static string EDIT_LABEL_TITLE {
            get {
                return ResourceManager.GetString("EDIT_LABEL_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Understruken.
        /// </summary>
        internal static string EDIT_LABEL_UNDERLINE {
            get {
                return ResourceManager.GetString("EDIT_LABEL_UNDERLINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Redigera yta.
        /// </summary>
        internal static string EDIT_OUTLINE_TITLE {
            get {
                return ResourceManager.GetString("EDIT_OUTLINE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Rörledning.
        /// </summary>
        internal static string EDIT_PIPE_TITLE {
            get {
                return ResourceManager.GetString("EDIT_PIPE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Redigera strömförsörjning.
        /// </summary>
        internal static string EDIT_PSU_TITLE {
            get {
                return ResourceManager.GetString("EDIT_PSU_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Det pågår redan en auto-ritning på denna våning. De nya elementen läggas till automatiskt.
        ///
        ///Om du vill starta en ny auto-ritning (ta bort auto-ritat material och placera nytt), välj &quot;Ja&quot;.
        ///Om du först vill gå tillbaka och kontrollera eventuella redan placerade element, välj &quot;Nä&quot;..
        /// </summary>
        internal static string ERR_AUTOADD_WARNING {
            get {
                return ResourceManager.GetString("ERR_AUTOADD_WARNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Auto-hålplacering endast för rakhållal och elbåge..
        /// </summary>
        internal static string ERR_AUTOHOLE_OBLIQUE {
            get {
                return ResourceManager.GetString("ERR_AUTOHOLE_OBLIQUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Den valda positionen innehåller ett detektorhål.
        ///
        ///Detektorrören och detektorn placeras endast i positioner utan hål.
        ///Vänligen flytta detektorröret innan placeringen. .
        /// </summary>
        internal static string ERR_CADOBJECT_BADANCILLARYPOSITION {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_BADANCILLARYPOSITION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Den valda positionen ligger utanför röret.
        ///
        ///Vänligen ändra koordinaterna innan du placerar hålet. .
        /// </summary>
        internal static string ERR_CADOBJECT_BADCOORDINATE {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_BADCOORDINATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Hålet ligger för nära ett kapillärrör, en detektor, en periferiutrustning eller ett röravslut..
        /// </summary>
        internal static string ERR_CADOBJECT_BADHOLEPOSITION {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_BADHOLEPOSITION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Kapillärets diameter måste vara under rörets diameter..
        /// </summary>
        internal static string ERR_CADOBJECT_CAPILLARYDIAMETER {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_CAPILLARYDIAMETER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Kapillärets värden måste vara större än 0..
        /// </summary>
        internal static string ERR_CADOBJECT_CAPILLARYLENGTH {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_CAPILLARYLENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: En eller flera detektorer saknas.
        ///
        ///Vänligen lägg till/flytta detektroerna till rätt position..
        /// </summary>
        internal static string ERR_CADOBJECT_DETECTORINPLACE {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_DETECTORINPLACE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Vänligen se till att röravslutet placeras minst 5 meter från det sista hålet enligt riktlinjerna för EN54–20.
        ///
        ///Du kan använda ”Snäpp-till-rasternät” för för att se till så att röravslutet hamnar rätt i positionen..
        /// </summary>
        internal static string ERR_CADOBJECT_ENDCAPPOSITION {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_ENDCAPPOSITION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Exhaustpipe ska anslutas till det första hålet..
        /// </summary>
        internal static string ERR_CADOBJECT_EXHAUST {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_EXHAUST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Det går inte att placera något hål vid ett röravslut..
        /// </summary>
        internal static string ERR_CADOBJECT_HOLEATTHEEND {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_HOLEATTHEEND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Hålstoleken måste vara strikt större än 0..
        /// </summary>
        internal static string ERR_CADOBJECT_HOLESIZE {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_HOLESIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Ingen ny kapillärpunkt kan läggas till. Max antal är: .
        /// </summary>
        internal static string ERR_CADOBJECT_MAXCAPILLARIES {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_MAXCAPILLARIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Ingen ny detektor kan läggas till. Max antal är: .
        /// </summary>
        internal static string ERR_CADOBJECT_MAXDETECTORS {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_MAXDETECTORS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Ingen ny röravslut kan läggas till på denna våning. Max antal är: .
        /// </summary>
        internal static string ERR_CADOBJECT_MAXENDCAPS {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_MAXENDCAPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Ingen ny våning kan läggas till. Max antal är: .
        /// </summary>
        internal static string ERR_CADOBJECT_MAXFLOORS {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_MAXFLOORS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Ingen ny kapillärpunkt kan läggas till. Max antal är: .
        /// </summary>
        internal static string ERR_CADOBJECT_MAXHOLES {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_MAXHOLES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Ingen ny rörsektion kan läggas till på denna våning. Max antal är: .
        /// </summary>
        internal static string ERR_CADOBJECT_MAXPIPES {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_MAXPIPES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Ingen ny röraavslut kan läggas till på referenssidan. Max antal är: .
        /// </summary>
        internal static string ERR_CADOBJECT_MAXTOTALENDCAPS {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_MAXTOTALENDCAPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Det finns inga detektorer på denna våning..
        /// </summary>
        internal static string ERR_CADOBJECT_NUMBEROFDETECTORS {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_NUMBEROFDETECTORS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Endast ett objekt per position.
        ///
        ///Hålet ligger under en av detektorerna.
        ///Vänligen flytta hålet innan placering..
        /// </summary>
        internal static string ERR_CADOBJECT_ONEOBJECTONPOS {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_ONEOBJECTONPOS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Rör och hålpunkter placeras enbart i detektorhålets throughplane.
        ///
        ///Hålet ligger utanför detta område.
        ///Vänligen flytta hålet innan placering..
        /// </summary>
        internal static string ERR_CADOBJECT_PIPESNOTALLOWED {
            get {
                return ResourceManager.GetString("ERR_CADOBJECT_PIPESNOTALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Det finns 3 väg T-korsningar som ej stöds i detta röranslutning..
        /// </summary>
        internal static string ERR_CALC_3TS_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("ERR_CALC_3TS_NOT_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: beräkningen misslyckades eftersom flödesobalanserna för detektorerna och/eller periferiutrustningen överskrider fabrikens inställningar..
        /// </summary>
        internal static string ERR_CALC_FLOWBALANCE {
            get {
                return ResourceManager.GetString("ERR_CALC_FLOWBALANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: beräkningen misslyckades; det verkar saknas en spärr, högflödet avviker negativt. Minskar systemet? Vänligen kontrollera pararmetrarna..
        /// </summary>
        internal static string ERR_CALC_HIGHFLOW {
            get {
                return ResourceManager.GetString("ERR_CALC_HIGHFLOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: beräkningen misslyckades på grund av fluktuationer i röravslutet. Alltför stor intern obalans..
        /// </summary>
        internal static string ERR_CALC_HOLEBALANCE {
            get {
                return ResourceManager.GetString("ERR_CALC_HOLEBALANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: beräkningen var inte möjlig eftersom ett internt problem inträffade..
        /// </summary>
        internal static string ERR_CALC_INTERNAL {
            get {
                return ResourceManager.GetString("ERR_CALC_INTERNAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: beräkningen misslyckades; det verkar saknas en spärr, lågflödet är alltför lågt. Ökar systemet? Vänligen kontrollera pararmetrarna..
        /// </summary>
        internal static string ERR_CALC_LOWFLOW {
            get {
                return ResourceManager.GetString("ERR_CALC_LOWFLOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Ingen ny t-ledning kan göras efter beräkning. Max antal är: .
        /// </summary>
        internal static string ERR_CALC_MAXTPIECES {
            get {
                return ResourceManager.GetString("ERR_CALC_MAXTPIECES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Ett stort antal hål måste placeras i röret; för många detektorer och/eller periferiutrustning..
        /// </summary>
        internal static string ERR_CALC_NCHOLES {
            get {
                return ResourceManager.GetString("ERR_CALC_NCHOLES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Ett stort antal rörsektioners ledningar måste placeras; för många detektorer och/eller periferiutrustning..
        /// </summary>
        internal static string ERR_CALC_NCPIPES {
            get {
                return ResourceManager.GetString("ERR_CALC_NCPIPES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Vid rörets ände finns det inget hål; ingen flytande spärr..
        /// </summary>
        internal static string ERR_CALC_NOCLOSER {
            get {
                return ResourceManager.GetString("ERR_CALC_NOCLOSER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Ett nytt röravslut måste placeras. Se Layout-vy..
        /// </summary>
        internal static string ERR_CALC_NOENDCAP {
            get {
                return ResourceManager.GetString("ERR_CALC_NOENDCAP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: det finns inget hål eller fluktuation; ingen flytande spärr..
        /// </summary>
        internal static string ERR_CALC_NOFASTER {
            get {
                return ResourceManager.GetString("ERR_CALC_NOFASTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Beräkningen var inte möjlig, eftersom våningen saknar anslutande objekt..
        /// </summary>
        internal static string ERR_CALC_NOOBJECTSDEFINED {
            get {
                return ResourceManager.GetString("ERR_CALC_NOOBJECTSDEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Beräkningen var inte möjlig; det finns inga anslutna rör..
        /// </summary>
        internal static string ERR_CALC_NOPIPES {
            get {
                return ResourceManager.GetString("ERR_CALC_NOPIPES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Det maximala tillåtna luftflödet genom röret är överskriden. Röret har för liten diameter..
        /// </summary>
        internal static string ERR_CALC_PIPEFLOWRATE {
            get {
                return ResourceManager.GetString("ERR_CALC_PIPEFLOWRATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Resultat.
        /// </summary>
        internal static string ERR_CALC_RESULTS {
            get {
                return ResourceManager.GetString("ERR_CALC_RESULTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Beräkningen var inte möjlig eftersom transittiden i vissa detektorer överskrider parametrarna. Hålstorleken skall förändras..
        /// </summary>
        internal static string ERR_CALC_TRANSITTIME {
            get {
                return ResourceManager.GetString("ERR_CALC_TRANSITTIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Ingen vald specifik detektor. Predefinierad kanaldetektor används istället..
        /// </summary>
        internal static string ERR_CALC_UNDEFINEDDETECTOR {
            get {
                return ResourceManager.GetString("ERR_CALC_UNDEFINEDDETECTOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Det finns ett 3 vägs-korsning med en vinkel som inte stöds av beräkningen..
        /// </summary>
        internal static string ERR_CALC_UNSUPPORTEDANGLE {
            get {
                return ResourceManager.GetString("ERR_CALC_UNSUPPORTEDANGLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Värde bör vara större än noll..
        /// </summary>
        internal static string ERR_CALCOPTIONS_ALARMFACTOR {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_ALARMFACTOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Största förändring ska ligga mellan 1 och 200  mm³/s..
        /// </summary>
        internal static string ERR_CALCOPTIONS_CHANGE {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_CHANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Värdet ska vara högre än noll..
        /// </summary>
        internal static string ERR_CALCOPTIONS_MAX {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_MAX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Värdet ska vara större än noll..
        /// </summary>
        internal static string ERR_CALCOPTIONS_MIN {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_MIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Minsta hål ska vara mindre än högsta hålstorlek..
        /// </summary>
        internal static string ERR_CALCOPTIONS_MINMAX {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_MINMAX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Värdet för detektorkänslighet ska vara större än noll och högst 2..
        /// </summary>
        internal static string ERR_CALCOPTIONS_MS_SENSITIVITY {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_MS_SENSITIVITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Värdet för detektorkänslighet ska vara större än noll och högst 4..
        /// </summary>
        internal static string ERR_CALCOPTIONS_NANO_SENSITIVITY {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_NANO_SENSITIVITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Larmfaktorn för nano ska vara större än noll upp till 6..
        /// </summary>
        internal static string ERR_CALCOPTIONS_NANOALARMFACTOR {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_NANOALARMFACTOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Värdet för hålkänslighet bör vara större än noll och upp till 10 %..
        /// </summary>
        internal static string ERR_CALCOPTIONS_SENSITIVITY {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_SENSITIVITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Tillåtlig obalans ska ligga mellan 1 och 100 %..
        /// </summary>
        internal static string ERR_CALCOPTIONS_TOLERANCE {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_TOLERANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Högsta transit bör ligga mellan 0,1 och 299 sekunder..
        /// </summary>
        internal static string ERR_CALCOPTIONS_TRANSIT {
            get {
                return ResourceManager.GetString("ERR_CALCOPTIONS_TRANSIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Förskjutning och skalvärden ska vara numeriska..
        /// </summary>
        internal static string ERR_DXF_INCORRECTVALUE {
            get {
                return ResourceManager.GetString("ERR_DXF_INCORRECTVALUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Högsta höjden på detektor ska vara större än lägsta höjden..
        /// </summary>
        internal static string ERR_FASTSETUP_DETECTORHEIGHT {
            get {
                return ResourceManager.GetString("ERR_FASTSETUP_DETECTORHEIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Måtten ska vara numeriska eller kan inte negativa lika med noll..
        /// </summary>
        internal static string ERR_FASTSETUP_DIMENSION {
            get {
                return ResourceManager.GetString("ERR_FASTSETUP_DIMENSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Värdet ska vara numerisk och kan inte vara noll eller negativ..
        /// </summary>
        internal static string ERR_HOLESIZE_BENDRADIUS {
            get {
                return ResourceManager.GetString("ERR_HOLESIZE_BENDRADIUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Måtten ska vara numeriska och kan inte vara noll eller negativa..
        /// </summary>
        internal static string ERR_HOLESIZE_CAPILLARYBORE {
            get {
                return ResourceManager.GetString("ERR_HOLESIZE_CAPILLARYBORE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Måtten ska vara numeriska och kan inte vara noll eller negativa..
        /// </summary>
        internal static string ERR_HOLESIZE_ENDCAPSIZE {
            get {
                return ResourceManager.GetString("ERR_HOLESIZE_ENDCAPSIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Värdet ska vara numeriskt och kan inte vara noll eller negativt..
        /// </summary>
        internal static string ERR_HOLESIZE_POINTRADIUS {
            get {
                return ResourceManager.GetString("ERR_HOLESIZE_POINTRADIUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Vypå HTML-fil med bild..
        /// </summary>
        internal static string ERR_IMAGE_ON_HTML {
            get {
                return ResourceManager.GetString("ERR_IMAGE_ON_HTML", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Rfel då DXF-fil skulle importeras..
        /// </summary>
        internal static string ERR_IMPORT_ERROR {
            get {
                return ResourceManager.GetString("ERR_IMPORT_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Programmet är inte rättigheter till att läsa i .
        /// </summary>
        internal static string ERR_IO_XMLREADPERMISSIONS {
            get {
                return ResourceManager.GetString("ERR_IO_XMLREADPERMISSIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Programmet är inte rättigheter till att skriva i .
        /// </summary>
        internal static string ERR_IO_XMLWRITEPERMISSIONS {
            get {
                return ResourceManager.GetString("ERR_IO_XMLWRITEPERMISSIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Mätningen är förmodligen inte korrekt, vänligen ange längden manuellt..
        /// </summary>
        internal static string ERR_NEWPIPE_COUNT {
            get {
                return ResourceManager.GetString("ERR_NEWPIPE_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Fel på intern kod, kontakta vänligen supportgruppen.
        ///
        ///Det ursprungliga meddelandet var .
        /// </summary>
        internal static string ERR_NEWPIPE_INTERNAL {
            get {
                return ResourceManager.GetString("ERR_NEWPIPE_INTERNAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Längden måste vara större än noll..
        /// </summary>
        internal static string ERR_NEWPIPE_LENGTH {
            get {
                return ResourceManager.GetString("ERR_NEWPIPE_LENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Rör med samma namn finns redan i projektet.
        /// </summary>
        internal static string ERR_NEWPIPE_NAME {
            get {
                return ResourceManager.GetString("ERR_NEWPIPE_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Måtten ska vara numeriska och kan inte vara noll eller negativa..
        ///
        ///Observera att ytterdiametern måste vara större än Innerdiametern..
        /// </summary>
        internal static string ERR_NEWPIPE_OUTSIDEDIAMETER {
            get {
                return ResourceManager.GetString("ERR_NEWPIPE_OUTSIDEDIAMETER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Det kan inte raderas, röret används i projektet. Du måste först ta bort allt rör från projektet..
        /// </summary>
        internal static string ERR_NEWPIPE_REMOVE {
            get {
                return ResourceManager.GetString("ERR_NEWPIPE_REMOVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Måtten ska vara numeriska och kan inte vara noll eller negativa; Väggtjockleken måste vara mindre än ytterdiametern..
        /// </summary>
        internal static string ERR_NEWPIPE_WALL {
            get {
                return ResourceManager.GetString("ERR_NEWPIPE_WALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Projektet verkar vara framställt med en annan benämning enhet. Öppnade det med felaktiga enhetstyp kan leda till felaktiga resultat. .
        /// </summary>
        internal static string ERR_OPEN_UNIT_CHANGED {
            get {
                return ResourceManager.GetString("ERR_OPEN_UNIT_CHANGED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Utskriftsdokumentet är öppnat i andra program:.
        /// </summary>
        internal static string ERR_PRINT_OPENEDFILE {
            get {
                return ResourceManager.GetString("ERR_PRINT_OPENEDFILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING! I nuvarande projektet finns detektorer placerade som inte uppfyller gällande regler. Vänligen placera eller flytta detektorn i gällande rikktning..
        /// </summary>
        internal static string ERR_PROJECT_CHANGED {
            get {
                return ResourceManager.GetString("ERR_PROJECT_CHANGED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Sparning av följande fil kunde inte ske:.
        /// </summary>
        internal static string ERR_SAVE_OPENFILE {
            get {
                return ResourceManager.GetString("ERR_SAVE_OPENFILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Värden för bredd och längd bör vara större än 0..
        /// </summary>
        internal static string ERR_SNAPGRID_AREA {
            get {
                return ResourceManager.GetString("ERR_SNAPGRID_AREA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Om ”Snäpp-till-rasternät” dimensionerna ändras kommer inte de befintliga objekten anpassas till den nya representationen.
        ///
        ///Det kan gå bra att fortsätta, men innan ändringarna görs, är det rekommenderat att först spara projektet och ta en kopia.
        ///
        ///Vill du fortsätta med ändringarna av rutnät?.
        /// </summary>
        internal static string ERR_SNAPGRID_CONTINUE {
            get {
                return ResourceManager.GetString("ERR_SNAPGRID_CONTINUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Värdet bör vara större än 0..
        /// </summary>
        internal static string ERR_SNAPGRID_DISTANCE {
            get {
                return ResourceManager.GetString("ERR_SNAPGRID_DISTANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: En eller fler aktiva objekt utanför rasternätet finns på nuvarande våning.
        ///
        ///Vill du fortsätta med operationen?.
        /// </summary>
        internal static string ERR_SNAPGRID_OBJECTSOUTSIDE {
            get {
                return ResourceManager.GetString("ERR_SNAPGRID_OBJECTSOUTSIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Det finns fler än ett aktiva objekt på samma position.
        ///
        ///Vill du fortsätta med operationen?.
        /// </summary>
        internal static string ERR_SNAPGRID_SIZE {
            get {
                return ResourceManager.GetString("ERR_SNAPGRID_SIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Program kan inte ta bort, detektorn är den valda detektorn. Vänligen ändra detektorinställningar och försök sedan igen..
        /// </summary>
        internal static string ERR_TREEVIEW_REMOVEDETECTOR {
            get {
                return ResourceManager.GetString("ERR_TREEVIEW_REMOVEDETECTOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Programmet kan inte ta bort våningen:  .
        /// </summary>
        internal static string ERR_TREEVIEW_REMOVEFLOOR {
            get {
                return ResourceManager.GetString("ERR_TREEVIEW_REMOVEFLOOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VARNING: Du du har ändrat den från fot till metriska systemet; de numeriska värdena (röranslutningar, hålstorlekar mm) kan inte längre fungera som tidigare. Du bör ange (antingen omvandla eller ändra) vederbörliga värden förrän du sparar ändringar..
        /// </summary>
        internal static string ERR_UNIT_CHANGED {
            get {
                return ResourceManager.GetString("ERR_UNIT_CHANGED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Tillbaka.
        /// </summary>
        internal static string FASTSETUP_BACK {
            get {
                return ResourceManager.GetString("FASTSETUP_BACK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Antal rörsektioner på våningen.
        /// </summary>
        internal static string FASTSETUP_DRAWPIPES {
            get {
                return ResourceManager.GetString("FASTSETUP_DRAWPIPES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Röravslut.
        /// </summary>
        internal static string FASTSETUP_ENDCAP {
            get {
                return ResourceManager.GetString("FASTSETUP_ENDCAP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Nästa.
        /// </summary>
        internal static string FASTSETUP_NEXT {
            get {
                return ResourceManager.GetString("FASTSETUP_NEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Placera detektorn.
        /// </summary>
        internal static string FASTSETUP_PLACEDET {
            get {
                return ResourceManager.GetString("FASTSETUP_PLACEDET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Ange hålstorlekar längs hela systemet.
        /// </summary>
        internal static string FASTSETUP_SETHOLES {
            get {
                return ResourceManager.GetString("FASTSETUP_SETHOLES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Hur många våningar? Processen kommer uppta en våning per tur.
        ///
        ///Nästa steg: Ange dimensionerna för systemet. .
        /// </summary>
        internal static string FASTSETUP_STEP1 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Nästa steg: Ange hålstorlekarna för detektorerna och röret. Du kommer att kunna ändra dessa värden senare..
        /// </summary>
        internal static string FASTSETUP_STEP10 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Klart!.
        /// </summary>
        internal static string FASTSETUP_STEP11 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Nu är röret placerat. Slutligen anger vi höjden på detektorn och startpositionen för en eventuell grenledning..
        /// </summary>
        internal static string FASTSETUP_STEP12 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Högsta höjden för detektorn mot taket:.
        /// </summary>
        internal static string FASTSETUP_STEP3 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Bredd på aktuell våning :.
        /// </summary>
        internal static string FASTSETUP_STEP4_1 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP4_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Djup på aktuell våning :.
        /// </summary>
        internal static string FASTSETUP_STEP4_2 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP4_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Lägsta höjden för detektorn från golvet:.
        /// </summary>
        internal static string FASTSETUP_STEP5 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Utrymmet mellan röravslut och råna (B) :.
        /// </summary>
        internal static string FASTSETUP_STEP6_1 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP6_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Endast om öarna är väsentligt mindre än röret (H):.
        /// </summary>
        internal static string FASTSETUP_STEP6_2 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP6_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Avståndet från röret till taket (C) :.
        /// </summary>
        internal static string FASTSETUP_STEP7_1 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP7_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Avståndet från röret till väggen (D) :.
        /// </summary>
        internal static string FASTSETUP_STEP7_2 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP7_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Avståndet från röret till I-balken, överliggaren (E) :.
        /// </summary>
        internal static string FASTSETUP_STEP7_3 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP7_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Avståndet från röret till ventilationskanalen i taket (F) :.
        /// </summary>
        internal static string FASTSETUP_STEP7_4 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP7_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Avståndet från röret till fläkten/nätet i taket (G) :.
        /// </summary>
        internal static string FASTSETUP_STEP7_5 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP7_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Kanaldetektorns höjd och djup.
        /// </summary>
        internal static string FASTSETUP_STEP8_2 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP8_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Placera ut detektorerna automatiskt..
        /// </summary>
        internal static string FASTSETUP_STEP9 {
            get {
                return ResourceManager.GetString("FASTSETUP_STEP9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Radie för rörböjar.
        /// </summary>
        internal static string HOLESIZES_BENDRADIUS {
            get {
                return ResourceManager.GetString("HOLESIZES_BENDRADIUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Böj.
        /// </summary>
        internal static string HOLESIZES_BENDS {
            get {
                return ResourceManager.GetString("HOLESIZES_BENDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Inre diameter.
        /// </summary>
        internal static string HOLESIZES_BORE {
            get {
                return ResourceManager.GetString("HOLESIZES_BORE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Kapillärrören.
        /// </summary>
        internal static string HOLESIZES_CAPILLARIES {
            get {
                return ResourceManager.GetString("HOLESIZES_CAPILLARIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Hålen.
        /// </summary>
        internal static string HOLESIZES_HOLES {
            get {
                return ResourceManager.GetString("HOLESIZES_HOLES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Radie för varje hålpunkt.
        /// </summary>
        internal static string HOLESIZES_POINTRADIUS {
            get {
                return ResourceManager.GetString("HOLESIZES_POINTRADIUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Provtagningsstorlek för filter.
        /// </summary>
        internal static string HOLESIZES_SAMPLING {
            get {
                return ResourceManager.GetString("HOLESIZES_SAMPLING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Hålstorlekar.
        /// </summary>
        internal static string HOLESIZES_TITLE {
            get {
                return ResourceManager.GetString("HOLESIZES_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Språkval.
        /// </summary>
        internal static string LANG_TITLE {
            get {
                return ResourceManager.GetString("LANG_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Urklipp.
        /// </summary>
        internal static string MENU_CLIPBOARD {
            get {
                return ResourceManager.GetString("MENU_CLIPBOARD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Rita.
        /// </summary>
        internal static string MENU_DRAW {
            get {
                return ResourceManager.GetString("MENU_DRAW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Arkiv.
        /// </summary>
        internal static string MENU_FILE {
            get {
                return ResourceManager.GetString("MENU_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Inställningar.
        /// </summary>
        internal static string MENU_OPTIONS {
            get {
                return ResourceManager.GetString("MENU_OPTIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Verktyg.
        /// </summary>
        internal static string MENU_TOOLS {
            get {
                return ResourceManager.GetString("MENU_TOOLS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Visa.
        /// </summary>
        internal static string MENU_VIEW {
            get {
                return ResourceManager.GetString("MENU_VIEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Information om PipeCAD.
        /// </summary>
        internal static string MENUITEM_ABOUT {
            get {
                return ResourceManager.GetString("MENUITEM_ABOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Alla rör.
        /// </summary>
        internal static string MENUITEM_ALLPIPES {
            get {
                return ResourceManager.GetString("MENUITEM_ALLPIPES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Periferiutrustning.
        /// </summary>
        internal static string MENUITEM_ANCILLARIES {
            get {
                return ResourceManager.GetString("MENUITEM_ANCILLARIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Periferiutrustning.
        /// </summary>
        internal static string MENUITEM_ANCILLARY {
            get {
                return ResourceManager.GetString("MENUITEM_ANCILLARY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Auto-ritning.
        /// </summary>
        internal static string MENUITEM_AUTOHOLE {
            get {
                return ResourceManager.GetString("MENUITEM_AUTOHOLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Batterier.
        /// </summary>
        internal static string MENUITEM_BATTERIES {
            get {
                return ResourceManager.GetString("MENUITEM_BATTERIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Material.
        /// </summary>
        internal static string MENUITEM_BILLOFMATERIALS {
            get {
                return ResourceManager.GetString("MENUITEM_BILLOFMATERIALS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Värmelåda.
        /// </summary>
        internal static string MENUITEM_BURNER {
            get {
                return ResourceManager.GetString("MENUITEM_BURNER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Beräkna systemet.
        /// </summary>
        internal static string MENUITEM_CALCULATE {
            get {
                return ResourceManager.GetString("MENUITEM_CALCULATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Kapillärrör.
        /// </summary>
        internal static string MENUITEM_CAPILLARY {
            get {
                return ResourceManager.GetString("MENUITEM_CAPILLARY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Stäng projekt.
        /// </summary>
        internal static string MENUITEM_CLOSEPROJECT {
            get {
                return ResourceManager.GetString("MENUITEM_CLOSEPROJECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Färginställningar.
        /// </summary>
        internal static string MENUITEM_COLORS {
            get {
                return ResourceManager.GetString("MENUITEM_COLORS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Kondensation.
        /// </summary>
        internal static string MENUITEM_CONDENSATIONTRAP {
            get {
                return ResourceManager.GetString("MENUITEM_CONDENSATIONTRAP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Innehåll.
        /// </summary>
        internal static string MENUITEM_CONTENTS {
            get {
                return ResourceManager.GetString("MENUITEM_CONTENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Kopiera.
        /// </summary>
        internal static string MENUITEM_COPY {
            get {
                return ResourceManager.GetString("MENUITEM_COPY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Kurva.
        /// </summary>
        internal static string MENUITEM_CURVE {
            get {
                return ResourceManager.GetString("MENUITEM_CURVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Klipp.
        /// </summary>
        internal static string MENUITEM_CUT {
            get {
                return ResourceManager.GetString("MENUITEM_CUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Ta bort.
        /// </summary>
        internal static string MENUITEM_DELETE {
            get {
                return ResourceManager.GetString("MENUITEM_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Detektor.
        /// </summary>
        internal static string MENUITEM_DETECTOR {
            get {
                return ResourceManager.GetString("MENUITEM_DETECTOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Borrlista.
        /// </summary>
        internal static string MENUITEM_DRILLSCHEDULE {
            get {
                return ResourceManager.GetString("MENUITEM_DRILLSCHEDULE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar DXF.
        /// </summary>
        internal static string MENUITEM_DXF {
            get {
                return ResourceManager.GetString("MENUITEM_DXF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Redigera.
        /// </summary>
        internal static string MENUITEM_EDIT {
            get {
                return ResourceManager.GetString("MENUITEM_EDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Röravslut.
        /// </summary>
        internal static string MENUITEM_ENDCAP {
            get {
                return ResourceManager.GetString("MENUITEM_ENDCAP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Evakueringsrör.
        /// </summary>
        internal static string MENUITEM_EXHAUSTPIPE {
            get {
                return ResourceManager.GetString("MENUITEM_EXHAUSTPIPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Avsluta.
        /// </summary>
        internal static string MENUITEM_EXIT {
            get {
                return ResourceManager.GetString("MENUITEM_EXIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Exportera till CAD.
        /// </summary>
        internal static string MENUITEM_EXPORT_DXF {
            get {
                return ResourceManager.GetString("MENUITEM_EXPORT_DXF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Externt filter.
        /// </summary>
        internal static string MENUITEM_EXTERNALFILTER {
            get {
                return ResourceManager.GetString("MENUITEM_EXTERNALFILTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Snabbguide.
        /// </summary>
        internal static string MENUITEM_FASTSETUP {
            get {
                return ResourceManager.GetString("MENUITEM_FASTSETUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Fire Dynamics Simulator.
        /// </summary>
        internal static string MENUITEM_FDS {
            get {
                return ResourceManager.GetString("MENUITEM_FDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Våning.
        /// </summary>
        internal static string MENUITEM_FLOOR {
            get {
                return ResourceManager.GetString("MENUITEM_FLOOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Frontvy.
        /// </summary>
        internal static string MENUITEM_FRONTVIEW {
            get {
                return ResourceManager.GetString("MENUITEM_FRONTVIEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Värmelåda.
        /// </summary>
        internal static string MENUITEM_HEATERBOX {
            get {
                return ResourceManager.GetString("MENUITEM_HEATERBOX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Hål.
        /// </summary>
        internal static string MENUITEM_HOLE {
            get {
                return ResourceManager.GetString("MENUITEM_HOLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Inställningar.
        /// </summary>
        internal static string MENUITEM_HOLECALCULATION {
            get {
                return ResourceManager.GetString("MENUITEM_HOLECALCULATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Hålstorlek.
        /// </summary>
        internal static string MENUITEM_HOLESIZES {
            get {
                return ResourceManager.GetString("MENUITEM_HOLESIZES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Beskrivning.
        /// </summary>
        internal static string MENUITEM_LABEL {
            get {
                return ResourceManager.GetString("MENUITEM_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Språk.
        /// </summary>
        internal static string MENUITEM_LANGUAGE {
            get {
                return ResourceManager.GetString("MENUITEM_LANGUAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Layoutvy.
        /// </summary>
        internal static string MENUITEM_LAYOUT {
            get {
                return ResourceManager.GetString("MENUITEM_LAYOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Flytta.
        /// </summary>
        internal static string MENUITEM_MOVE {
            get {
                return ResourceManager.GetString("MENUITEM_MOVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Nytt.
        /// </summary>
        internal static string MENUITEM_NEW {
            get {
                return ResourceManager.GetString("MENUITEM_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Ny våning.
        /// </summary>
        internal static string MENUITEM_NEWFLOOR {
            get {
                return ResourceManager.GetString("MENUITEM_NEWFLOOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Öppna.
        /// </summary>
        internal static string MENUITEM_OPEN {
            get {
                return ResourceManager.GetString("MENUITEM_OPEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Yta.
        /// </summary>
        internal static string MENUITEM_OUTLINE {
            get {
                return ResourceManager.GetString("MENUITEM_OUTLINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Ange.
        /// </summary>
        internal static string MENUITEM_PASTE {
            get {
                return ResourceManager.GetString("MENUITEM_PASTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Perspektiv.
        /// </summary>
        internal static string MENUITEM_PERSPECTIVE {
            get {
                return ResourceManager.GetString("MENUITEM_PERSPECTIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Rörledning.
        /// </summary>
        internal static string MENUITEM_PIPE {
            get {
                return ResourceManager.GetString("MENUITEM_PIPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Ledning 1.
        /// </summary>
        internal static string MENUITEM_PIPE1 {
            get {
                return ResourceManager.GetString("MENUITEM_PIPE1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Ledning 2.
        /// </summary>
        internal static string MENUITEM_PIPE2 {
            get {
                return ResourceManager.GetString("MENUITEM_PIPE2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Ledning 3.
        /// </summary>
        internal static string MENUITEM_PIPE3 {
            get {
                return ResourceManager.GetString("MENUITEM_PIPE3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Ledning 4.
        /// </summary>
        internal static string MENUITEM_PIPE4 {
            get {
                return ResourceManager.GetString("MENUITEM_PIPE4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Rörlista.
        /// </summary>
        internal static string MENUITEM_PIPESCHEDULE {
            get {
                return ResourceManager.GetString("MENUITEM_PIPESCHEDULE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Rörtyp.
        /// </summary>
        internal static string MENUITEM_PIPETYPE {
            get {
                return ResourceManager.GetString("MENUITEM_PIPETYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Planvy.
        /// </summary>
        internal static string MENUITEM_PLAN {
            get {
                return ResourceManager.GetString("MENUITEM_PLAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Hålpunktsradie.
        /// </summary>
        internal static string MENUITEM_POINTRADIUS {
            get {
                return ResourceManager.GetString("MENUITEM_POINTRADIUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Skriv ut aktuell våning.
        /// </summary>
        internal static string MENUITEM_PRINTPAGE {
            get {
                return ResourceManager.GetString("MENUITEM_PRINTPAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Skriv ut hela projektet.
        /// </summary>
        internal static string MENUITEM_PRINTRUN {
            get {
                return ResourceManager.GetString("MENUITEM_PRINTRUN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Sidan.
        /// </summary>
        internal static string MENUITEM_PRINTSETUP {
            get {
                return ResourceManager.GetString("MENUITEM_PRINTSETUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Egenskaper.
        /// </summary>
        internal static string MENUITEM_PROPERTIES {
            get {
                return ResourceManager.GetString("MENUITEM_PROPERTIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Strömförsörjning.
        /// </summary>
        internal static string MENUITEM_PSU {
            get {
                return ResourceManager.GetString("MENUITEM_PSU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Gå om.
        /// </summary>
        internal static string MENUITEM_REDO {
            get {
                return ResourceManager.GetString("MENUITEM_REDO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Referenser.
        /// </summary>
        internal static string MENUITEM_REFERENCES {
            get {
                return ResourceManager.GetString("MENUITEM_REFERENCES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Uppdatera.
        /// </summary>
        internal static string MENUITEM_REFRESH {
            get {
                return ResourceManager.GetString("MENUITEM_REFRESH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Döp om.
        /// </summary>
        internal static string MENUITEM_RENAME {
            get {
                return ResourceManager.GetString("MENUITEM_RENAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Rapport.
        /// </summary>
        internal static string MENUITEM_REPORT {
            get {
                return ResourceManager.GetString("MENUITEM_REPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Resultat.
        /// </summary>
        internal static string MENUITEM_RESULTS {
            get {
                return ResourceManager.GetString("MENUITEM_RESULTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Linjaler.
        /// </summary>
        internal static string MENUITEM_RULERS {
            get {
                return ResourceManager.GetString("MENUITEM_RULERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Spara.
        /// </summary>
        internal static string MENUITEM_SAVE {
            get {
                return ResourceManager.GetString("MENUITEM_SAVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Spara som.
        /// </summary>
        internal static string MENUITEM_SAVEAS {
            get {
                return ResourceManager.GetString("MENUITEM_SAVEAS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Markera.
        /// </summary>
        internal static string MENUITEM_SELECT {
            get {
                return ResourceManager.GetString("MENUITEM_SELECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Markera allt.
        /// </summary>
        internal static string MENUITEM_SELECTALL {
            get {
                return ResourceManager.GetString("MENUITEM_SELECTALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Skicka till E-post.
        /// </summary>
        internal static string MENUITEM_SEND {
            get {
                return ResourceManager.GetString("MENUITEM_SEND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Sidvy.
        /// </summary>
        internal static string MENUITEM_SIDEVIEW {
            get {
                return ResourceManager.GetString("MENUITEM_SIDEVIEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Snäpp-till-rasternät.
        /// </summary>
        internal static string MENUITEM_SNAPGRID {
            get {
                return ResourceManager.GetString("MENUITEM_SNAPGRID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Hastighet.
        /// </summary>
        internal static string MENUITEM_SPEED {
            get {
                return ResourceManager.GetString("MENUITEM_SPEED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Sammanfattning.
        /// </summary>
        internal static string MENUITEM_SUMMARY {
            get {
                return ResourceManager.GetString("MENUITEM_SUMMARY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar 3D.
        /// </summary>
        internal static string MENUITEM_THREED {
            get {
                return ResourceManager.GetString("MENUITEM_THREED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Ångra.
        /// </summary>
        internal static string MENUITEM_UNDO {
            get {
                return ResourceManager.GetString("MENUITEM_UNDO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Zooma.
        /// </summary>
        internal static string MENUITEM_ZOOM {
            get {
                return ResourceManager.GetString("MENUITEM_ZOOM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Zooma in.
        /// </summary>
        internal static string MENUITEM_ZOOMIN {
            get {
                return ResourceManager.GetString("MENUITEM_ZOOMIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Zooma ut.
        /// </summary>
        internal static string MENUITEM_ZOOMOUT {
            get {
                return ResourceManager.GetString("MENUITEM_ZOOMOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Avståndet är överskridet?.
        /// </summary>
        internal static string NEWPIPE_CLIPSPACING {
            get {
                return ResourceManager.GetString("NEWPIPE_CLIPSPACING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Typ.
        /// </summary>
        internal static string NEWPIPE_CLIPTYPE {
            get {
                return ResourceManager.GetString("NEWPIPE_CLIPTYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Innerdiameter.
        /// </summary>
        internal static string NEWPIPE_INSIDE {
            get {
                return ResourceManager.GetString("NEWPIPE_INSIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Längd.
        /// </summary>
        internal static string NEWPIPE_LENGTH {
            get {
                return ResourceManager.GetString("NEWPIPE_LENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Material.
        /// </summary>
        internal static string NEWPIPE_MATERIAL {
            get {
                return ResourceManager.GetString("NEWPIPE_MATERIAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Namn.
        /// </summary>
        internal static string NEWPIPE_NAME {
            get {
                return ResourceManager.GetString("NEWPIPE_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Ytterdiameter.
        /// </summary>
        internal static string NEWPIPE_OUTSIDE {
            get {
                return ResourceManager.GetString("NEWPIPE_OUTSIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Klämmor.
        /// </summary>
        internal static string NEWPIPE_PIPECLIPS {
            get {
                return ResourceManager.GetString("NEWPIPE_PIPECLIPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Rörtyp.
        /// </summary>
        internal static string NEWPIPE_TITLE {
            get {
                return ResourceManager.GetString("NEWPIPE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Väggtjocklek.
        /// </summary>
        internal static string NEWPIPE_WALL {
            get {
                return ResourceManager.GetString("NEWPIPE_WALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Kläms.
        /// </summary>
        internal static string PIPESCHEDULE_CLIPS {
            get {
                return ResourceManager.GetString("PIPESCHEDULE_CLIPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Röravslut.
        /// </summary>
        internal static string PIPESCHEDULE_ENDCAPS {
            get {
                return ResourceManager.GetString("PIPESCHEDULE_ENDCAPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Rörlängd.
        /// </summary>
        internal static string PIPESCHEDULE_PIPELENGTH {
            get {
                return ResourceManager.GetString("PIPESCHEDULE_PIPELENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Rörlängd.
        /// </summary>
        internal static string PIPESCHEDULE_PIPERUNLENGTH {
            get {
                return ResourceManager.GetString("PIPESCHEDULE_PIPERUNLENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Längd.
        /// </summary>
        internal static string PIPESCHEDULE_SECTION {
            get {
                return ResourceManager.GetString("PIPESCHEDULE_SECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Röranslutning.
        /// </summary>
        internal static string PIPESCHEDULE_SOCKETS {
            get {
                return ResourceManager.GetString("PIPESCHEDULE_SOCKETS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Rörlista.
        /// </summary>
        internal static string PIPESCHEDULE_TITLE {
            get {
                return ResourceManager.GetString("PIPESCHEDULE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Summering .
        /// </summary>
        internal static string PIPESCHEDULE_TOTALPIPE {
            get {
                return ResourceManager.GetString("PIPESCHEDULE_TOTALPIPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Rörtyper.
        /// </summary>
        internal static string PIPETYPE_TITLE {
            get {
                return ResourceManager.GetString("PIPETYPE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Ändra.
        /// </summary>
        internal static string PRINT_BTN_CHANGE {
            get {
                return ResourceManager.GetString("PRINT_BTN_CHANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Sätt.
        /// </summary>
        internal static string PRINT_BTN_SET {
            get {
                return ResourceManager.GetString("PRINT_BTN_SET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Större.
        /// </summary>
        internal static string PRINT_LBL_BIG {
            get {
                return ResourceManager.GetString("PRINT_LBL_BIG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Kopior.
        /// </summary>
        internal static string PRINT_LBL_COPIES {
            get {
                return ResourceManager.GetString("PRINT_LBL_COPIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar i.
        /// </summary>
        internal static string PRINT_LBL_IN {
            get {
                return ResourceManager.GetString("PRINT_LBL_IN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Mindre.
        /// </summary>
        internal static string PRINT_LBL_LESSPAGES {
            get {
                return ResourceManager.GetString("PRINT_LBL_LESSPAGES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Markera.
        /// </summary>
        internal static string PRINT_LBL_MARK {
            get {
                return ResourceManager.GetString("PRINT_LBL_MARK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Flera.
        /// </summary>
        internal static string PRINT_LBL_MOREPAGES {
            get {
                return ResourceManager.GetString("PRINT_LBL_MOREPAGES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar eller.
        /// </summary>
        internal static string PRINT_LBL_OR {
            get {
                return ResourceManager.GetString("PRINT_LBL_OR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Orientering.
        /// </summary>
        internal static string PRINT_LBL_ORIENTATION {
            get {
                return ResourceManager.GetString("PRINT_LBL_ORIENTATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Utskrift av projekt.
        /// </summary>
        internal static string PRINT_LBL_PAGE {
            get {
                return ResourceManager.GetString("PRINT_LBL_PAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Pappersstorlek.
        /// </summary>
        internal static string PRINT_LBL_PAPERSIZE {
            get {
                return ResourceManager.GetString("PRINT_LBL_PAPERSIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Skrivare.
        /// </summary>
        internal static string PRINT_LBL_PRINTER {
            get {
                return ResourceManager.GetString("PRINT_LBL_PRINTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Utskriftsintervall.
        /// </summary>
        internal static string PRINT_LBL_RANGE {
            get {
                return ResourceManager.GetString("PRINT_LBL_RANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Ingen skrivare vald.
        /// </summary>
        internal static string PRINT_LBL_SELECT_PRINTER {
            get {
                return ResourceManager.GetString("PRINT_LBL_SELECT_PRINTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Mindre.
        /// </summary>
        internal static string PRINT_LBL_SMALL {
            get {
                return ResourceManager.GetString("PRINT_LBL_SMALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar till.
        /// </summary>
        internal static string PRINT_LBL_TO {
            get {
                return ResourceManager.GetString("PRINT_LBL_TO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Vänligen vänta medan rapporten skrivs ut.
        ///
        ///Det kan ta flera minuter..
        /// </summary>
        internal static string PRINT_LBL_WAIT {
            get {
                return ResourceManager.GetString("PRINT_LBL_WAIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Faktisk storlek.
        /// </summary>
        internal static string PRINT_MENU_ACTUALSIZE {
            get {
                return ResourceManager.GetString("PRINT_MENU_ACTUALSIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Alla sidor.
        /// </summary>
        internal static string PRINT_MENU_ALLPAGES {
            get {
                return ResourceManager.GetString("PRINT_MENU_ALLPAGES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Block.
        /// </summary>
        internal static string PRINT_MENU_CONTENT {
            get {
                return ResourceManager.GetString("PRINT_MENU_CONTENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Liggande.
        /// </summary>
        internal static string PRINT_MENU_LANDSCAPE {
            get {
                return ResourceManager.GetString("PRINT_MENU_LANDSCAPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Stående.
        /// </summary>
        internal static string PRINT_MENU_PORTRAIT {
            get {
                return ResourceManager.GetString("PRINT_MENU_PORTRAIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Inställningar.
        /// </summary>
        internal static string PRINT_OPTION {
            get {
                return ResourceManager.GetString("PRINT_OPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Förhandsgranska.
        /// </summary>
        internal static string PRINT_PREVIEW_TITLE {
            get {
                return ResourceManager.GetString("PRINT_PREVIEW_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Laddar sidor ....
        /// </summary>
        internal static string PRINT_PROGRESS_LOADING {
            get {
                return ResourceManager.GetString("PRINT_PROGRESS_LOADING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Sidor.
        /// </summary>
        internal static string PRINT_PROGRESS_PAGES {
            get {
                return ResourceManager.GetString("PRINT_PROGRESS_PAGES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Skriver ut ....
        /// </summary>
        internal static string PRINT_PROGRESS_PRINTING {
            get {
                return ResourceManager.GetString("PRINT_PROGRESS_PRINTING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar krävs.
        /// </summary>
        internal static string PRINT_REQUIRES {
            get {
                return ResourceManager.GetString("PRINT_REQUIRES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Använd.
        /// </summary>
        internal static string PRINT_SCALE_APPLY {
            get {
                return ResourceManager.GetString("PRINT_SCALE_APPLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Storlek (i %).
        /// </summary>
        internal static string PRINT_SIZE {
            get {
                return ResourceManager.GetString("PRINT_SIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Skriv ut.
        /// </summary>
        internal static string PRINTER_PRINT {
            get {
                return ResourceManager.GetString("PRINTER_PRINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Kundtjänst.
        /// </summary>
        internal static string PROJ_PROPS_ACCOUNT {
            get {
                return ResourceManager.GetString("PROJ_PROPS_ACCOUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Adress.
        /// </summary>
        internal static string PROJ_PROPS_ADDRESS {
            get {
                return ResourceManager.GetString("PROJ_PROPS_ADDRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Företag.
        /// </summary>
        internal static string PROJ_PROPS_COMPANY {
            get {
                return ResourceManager.GetString("PROJ_PROPS_COMPANY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Företagsnamn.
        /// </summary>
        internal static string PROJ_PROPS_COMPANYNAME {
            get {
                return ResourceManager.GetString("PROJ_PROPS_COMPANYNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Kontaktperson.
        /// </summary>
        internal static string PROJ_PROPS_CONTACTNAME {
            get {
                return ResourceManager.GetString("PROJ_PROPS_CONTACTNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Befattning.
        /// </summary>
        internal static string PROJ_PROPS_CONTACTTITLE {
            get {
                return ResourceManager.GetString("PROJ_PROPS_CONTACTTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Beskrivning.
        /// </summary>
        internal static string PROJ_PROPS_DESCRIPTION {
            get {
                return ResourceManager.GetString("PROJ_PROPS_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Konstruktionsansvarig.
        /// </summary>
        internal static string PROJ_PROPS_DESIGNER {
            get {
                return ResourceManager.GetString("PROJ_PROPS_DESIGNER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Installatör.
        /// </summary>
        internal static string PROJ_PROPS_INSTALLER {
            get {
                return ResourceManager.GetString("PROJ_PROPS_INSTALLER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Lokalisering.
        /// </summary>
        internal static string PROJ_PROPS_LOCATION {
            get {
                return ResourceManager.GetString("PROJ_PROPS_LOCATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Namn.
        /// </summary>
        internal static string PROJ_PROPS_NAME {
            get {
                return ResourceManager.GetString("PROJ_PROPS_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Nummer.
        /// </summary>
        internal static string PROJ_PROPS_NUMBER {
            get {
                return ResourceManager.GetString("PROJ_PROPS_NUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Telefon.
        /// </summary>
        internal static string PROJ_PROPS_PHONE {
            get {
                return ResourceManager.GetString("PROJ_PROPS_PHONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Projekt.
        /// </summary>
        internal static string PROJ_PROPS_PROJECT {
            get {
                return ResourceManager.GetString("PROJ_PROPS_PROJECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Sammanfattning.
        /// </summary>
        internal static string PROJ_PROPS_SUMMARY {
            get {
                return ResourceManager.GetString("PROJ_PROPS_SUMMARY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Projektegenskaper.
        /// </summary>
        internal static string PROJ_PROPS_TITLE {
            get {
                return ResourceManager.GetString("PROJ_PROPS_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Fläkthastighet.
        /// </summary>
        internal static string RESULTS_ASPIRATORSPEED {
            get {
                return ResourceManager.GetString("RESULTS_ASPIRATORSPEED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Hålobalans.
        /// </summary>
        internal static string RESULTS_BALANCEHOLES {
            get {
                return ResourceManager.GetString("RESULTS_BALANCEHOLES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Rörsektionens obalans.
        /// </summary>
        internal static string RESULTS_BALANCEPIPES {
            get {
                return ResourceManager.GetString("RESULTS_BALANCEPIPES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Klass.
        /// </summary>
        internal static string RESULTS_CLASS {
            get {
                return ResourceManager.GetString("RESULTS_CLASS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Detektorns larmfaktor.
        /// </summary>
        internal static string RESULTS_DETECTORALARMFACTOR {
            get {
                return ResourceManager.GetString("RESULTS_DETECTORALARMFACTOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Detektorns känslighet.
        /// </summary>
        internal static string RESULTS_DETECTORSENSITIVITY {
            get {
                return ResourceManager.GetString("RESULTS_DETECTORSENSITIVITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Flöde.
        /// </summary>
        internal static string RESULTS_FLOW {
            get {
                return ResourceManager.GetString("RESULTS_FLOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Flödesomfång.
        /// </summary>
        internal static string RESULTS_FLOWDEVIATION {
            get {
                return ResourceManager.GetString("RESULTS_FLOWDEVIATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Flödesandel [%].
        /// </summary>
        internal static string RESULTS_FLOWPERCENTAGE {
            get {
                return ResourceManager.GetString("RESULTS_FLOWPERCENTAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Flödeshastighet [mm³/s].
        /// </summary>
        internal static string RESULTS_FLOWRATE {
            get {
                return ResourceManager.GetString("RESULTS_FLOWRATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Medel avvikelse i hål.
        /// </summary>
        internal static string RESULTS_MEANHOLEDEVIATION {
            get {
                return ResourceManager.GetString("RESULTS_MEANHOLEDEVIATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Medelflöde i hål.
        /// </summary>
        internal static string RESULTS_MEANHOLEFLOW {
            get {
                return ResourceManager.GetString("RESULTS_MEANHOLEFLOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Medel avvikelse i rörsektion.
        /// </summary>
        internal static string RESULTS_MEANPIPEDEVIATION {
            get {
                return ResourceManager.GetString("RESULTS_MEANPIPEDEVIATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Ingen klass.
        /// </summary>
        internal static string RESULTS_NO_CLASS {
            get {
                return ResourceManager.GetString("RESULTS_NO_CLASS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Kanaldetektorns kännslighet( %obs/m).
        /// </summary>
        internal static string RESULTS_SENSITIVITY {
            get {
                return ResourceManager.GetString("RESULTS_SENSITIVITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Totalflöde.
        /// </summary>
        internal static string RESULTS_TOTALFLOW {
            get {
                return ResourceManager.GetString("RESULTS_TOTALFLOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Transittid (sek).
        /// </summary>
        internal static string RESULTS_TRANSITTIME {
            get {
                return ResourceManager.GetString("RESULTS_TRANSITTIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Storlek av området.
        /// </summary>
        internal static string SNAPGRID_AREA {
            get {
                return ResourceManager.GetString("SNAPGRID_AREA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Storlek.
        /// </summary>
        internal static string SNAPGRID_DISPLAY {
            get {
                return ResourceManager.GetString("SNAPGRID_DISPLAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Hålstorlekar.
        /// </summary>
        internal static string SNAPGRID_PERSIDE {
            get {
                return ResourceManager.GetString("SNAPGRID_PERSIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Visningsstorlek.
        /// </summary>
        internal static string SNAPGRID_SIZE {
            get {
                return ResourceManager.GetString("SNAPGRID_SIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Flödesobalans.
        /// </summary>
        internal static string WARNING_BALANCE {
            get {
                return ResourceManager.GetString("WARNING_BALANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Lågt flöde.
        /// </summary>
        internal static string WARNING_LOWFLOW {
            get {
                return ResourceManager.GetString("WARNING_LOWFLOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Rörsektionens flöde.
        /// </summary>
        internal static string WARNING_PIPEBALANCE {
            get {
                return ResourceManager.GetString("WARNING_PIPEBALANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Rörsektionens gränger.
        /// </summary>
        internal static string WARNING_PIPERUNLENGTH {
            get {
                return ResourceManager.GetString("WARNING_PIPERUNLENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Rörsektionens längd.
        /// </summary>
        internal static string WARNING_TOTALPIPELENGTH {
            get {
                return ResourceManager.GetString("WARNING_TOTALPIPELENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Transittid.
        /// </summary>
        internal static string WARNING_TRANSITTIME {
            get {
                return ResourceManager.GetString("WARNING_TRANSITTIME", resourceCulture);
            }
        }
    }
}
