/*
 * Runs a twelve-panel wizard window that walks the user through a pipe layout: project details,
 * room size, detector height, detector placement and type, coverage, sampling point radius, then
 * pipes, endcaps, holes and calculation. ManageSteps alone decides what is shown, and it is driven
 * by the static _step. Next calls a DoStep method at steps 1, 2, 3, 5 and 7; these write input to
 * shared singletons such as the object database, Zoomer, XmlReader and HoleSizes, and they lower
 * _step on bad input so the same panel is shown again. Drawing steps start a MainWindow tool,
 * advance _step and hide the window; when it is activated again ManageSteps shows the next panel,
 * and at step 5 it falls back to step 4 unless the first pipe run has a detector. The static
 * singleton and _step outlive the hidden window and are reset by CloseFastSetup when it closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using PipeCAD.Core;
using PipeCAD.Misc;
using PipeCAD.Drawings;
using System.Linq;
using PipeCAD.CadObjects;
namespace PipeCAD.ControlForms
{
    /// <summary>
    /// Interaction logic for FastSetup.xaml
    /// </summary>
    public partial class FastSetup : System.Windows.Window
    {
        /// <summary>
        /// Upper length applied to the designer, installer and location text boxes in
        /// UpdateStrings.
        /// </summary>
        private const int MAX_NUM_OF_PROJECT_CHARS = 32;
        /// <summary>
        /// Current wizard position, 0 to 11, shared by all code through the static field so it
        /// survives while the window is hidden; when _step is N the panel named Step(N+1) is shown,
        /// so _step 0 shows Step1.
        /// </summary>
        public static int _step;
        /// <summary>
        /// Room dimensions parsed in DoStep2; _height is reused by DoStep3 as the upper bound for
        /// the detector height.
        /// </summary>
        double _length;
        double _height;
        double _width;
        /// <summary>
        /// Detector mounting height parsed in DoStep3 and written to the detector's height
        /// coordinate in DoStep5.
        /// </summary>
        double _defHeight;
        /// <summary>
        /// Detector found on the first pipe run when the wizard reaches step 5; the type combo box
        /// is only filled after this is non-null, which the selection handler relies on.
        /// </summary>
        DetectorObject _detector;
        /// <summary>
        /// Type chosen in cbx_TypeSelect; DoStep5 writes it to the detector and SetDetectorType
        /// uses it to restore the selection.
        /// </summary>
        private PipeCAD.CadObjects.DetectorObject.detectorType selectedDetector;
        /// <summary>
        /// Static reference to the open wizard, cleared on cancel, on calculate and when the window
        /// closes.
        /// </summary>
        public static FastSetup singleton = null;
        /// <summary>
        /// True until the Loaded event runs OnLoad; ManageSteps reads it when choosing the initial
        /// type selection.
        /// </summary>
        private bool FirstTime = true;
        /// <summary>
        /// Snap granularity: starts at 1 and becomes 0.1 once any room dimension or the detector
        /// height has a fractional part.
        /// </summary>
        double _resolution = 1;
        /// <summary>
        /// Drawing area size, recomputed in DoStep2 as 20 plus the three room dimensions.
        /// </summary>
        double _area = 20;

        /// <summary>
        /// Default English texts; UpdateStrings passes each one to Translator.GetString as the
        /// second argument, next to the key of the same name.
        /// </summary>
        private string FASTSETUP_STEP1 = "Fast Setup will guide you through the process of entering your area dimensions and pipe layout quickly and easily." + Environment.NewLine + Environment.NewLine + "Press the 'Next' key to start creating the layout";
        private string FASTSETUP_STEP10 = "Place endcaps on the end of the last pipe, furthest away from the detector. Do this for each pipe run." + Environment.NewLine + Environment.NewLine + "IMPORTANT: once you have entered the endcaps select 'Fast Setup again on the file menu to continue.";
        private string FASTSETUP_STEP11 = "Place holes at the required sampling points." + Environment.NewLine + Environment.NewLine + "IMPORTANT: once you have entered all required holes, select 'Fast Setup' again on the file menu to continue.";
        private string FASTSETUP_STEP12 = "Press the calculate button to calculate the hole flows and sensitivities.";
        private string FASTSETUP_STEP3 = "Enter the protected area dimensions. " + Environment.NewLine + "A three dimensional rectangular room outline will be automatically created of the size you have specified.";
        private string FASTSETUP_STEP4_1 = "Enter the height above the floor that the detector will be mounted on the wall.";
        private string FASTSETUP_STEP4_2 = "All objects drawn in plan view will be set at this height.";
        private string FASTSETUP_STEP5 = "Click on the 'Set detector' button and place the arrow where you wish to position the detector in the outline." + Environment.NewLine + Environment.NewLine + "Click on the left mouse button to place the detector." + Environment.NewLine + Environment.NewLine + "Plan view is selected and the detector will be set at the height you have previously entered." + Environment.NewLine + Environment.NewLine + "IMPORTANT: once you have entered the detector select 'Fast Setup' again on the file menu to continue.";
        private string FASTSETUP_STEP6_1 = "Select the detector type.";
        private string FASTSETUP_STEP6_2 = "Setting the correct detector type is necessary to calculate the flows and check the pipe layout against the detectors specified limits.";
        private string FASTSETUP_STEP7_1 = "Select the coverage type";
        private string FASTSETUP_STEP7_2 = "Return air detection";
        private string FASTSETUP_STEP7_3 = "Open area detection";
        private string FASTSETUP_STEP7_4 = "The system is designed to work with air handling systems and will not provide optimum performance when these are inoperative.";
        private string FASTSETUP_STEP7_5 = "The system is designed with sampling holes in the same positions as normal point detectors.";
        private string FASTSETUP_STEP8_2 = "The maximum sampling point radius will be specified in the local standard for fire protection.";
        private string FASTSETUP_STEP9 = "Draw the pipework, starting from the middle of the detector." + Environment.NewLine + Environment.NewLine + "Each pipe must start from the end of a previously drawn pipe." + Environment.NewLine + Environment.NewLine + "IMPORTANT: once you have entered the pipe runs select 'Fast Setup' again on the file menu to continue.";

        public FastSetup()
        {
            // InitializeComponent runs outside the try block, so a failure while building the XAML
            // controls still propagates, while any exception in the setup below is discarded by
            // the empty catch.
            this.InitializeComponent();
            try
            {
                singleton = this;
                // Resets the shared step so a new window starts at the welcome panel whatever a
                // previous instance left in _step.
                _step = 0;
                UpdateStrings();
                ManageSteps();
                // Every translator property change now re-runs UpdateStrings; Window_Closed
                // removes this handler.
                Languages.Translator.Singleton.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Translator_PropertyChanged);
            }
            catch { }
        }
        /// <summary>
        /// Marks that the window has loaded; from then on ManageSteps restores the type selection
        /// from selectedDetector.
        /// </summary>
        public void OnLoad(object sender, System.Windows.RoutedEventArgs e)
        {
            if (FirstTime) FirstTime = false;
        }
        void Translator_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateStrings();
        }
        #region Process strings
        /// <summary>
        /// Fills every caption from the translator; runs at construction and again on each
        /// translator change, so a language switch updates an open wizard.
        /// </summary>
        void UpdateStrings()
        {
            this.Title = Languages.Translator.GetString("MENUITEM_FASTSETUP", "Fast Setup");
            btn_Back.Content = Languages.Translator.GetString("FASTSETUP_BACK", "Back");
            btn_Next.Content = Languages.Translator.GetString("FASTSETUP_NEXT", "Next");
            btn_Cancel.Content = Languages.Translator.GetString("COMMON_CANCEL", "Cancel");
            tbk_FastSetupStep1.Text = Languages.Translator.GetString("FASTSETUP_STEP1", FASTSETUP_STEP1);
            lbl_sumDesigner.Content = Languages.Translator.GetString("PROJ_PROPS_DESIGNER", "Designer");
            lbl_sumLocation.Content = Languages.Translator.GetString("PROJ_PROPS_LOCATION", "Location");
            lbl_sumInstaller.Content = Languages.Translator.GetString("PROJ_PROPS_INSTALLER", "Installer");
            tbx_sumDesigner.MaxLength = MAX_NUM_OF_PROJECT_CHARS;
            tbx_sumInstaller.MaxLength = MAX_NUM_OF_PROJECT_CHARS;
            tbx_sumLocation.MaxLength = MAX_NUM_OF_PROJECT_CHARS;

            tbk_FastSetupStep3.Text = Languages.Translator.GetString("FASTSETUP_STEP3", FASTSETUP_STEP3);
            // Distance captions get a translated metre suffix, for example "Width (m)".
            lbl_outlineWidth.Content = Languages.Translator.GetString("COMMON_WIDTH", "Width") + " (" + Languages.Translator.GetString("COMMON_METRES", "m") + ")";
            lbl_outlineHeight.Content = Languages.Translator.GetString("COMMON_HEIGHT", "Height") + " (" + Languages.Translator.GetString("COMMON_METRES", "m") + ")";
            lbl_outlineLength.Content = Languages.Translator.GetString("COMMON_LENGTH", "Length") + " (" + Languages.Translator.GetString("COMMON_METRES", "m") + ")";

            tbk_FastSetupStep4_1.Text = Languages.Translator.GetString("FASTSETUP_STEP4_1", FASTSETUP_STEP4_1) + " (" + Languages.Translator.GetString("COMMON_METRES", "m") + ")";
            tbk_FastSetupStep4_2.Text = Languages.Translator.GetString("FASTSETUP_STEP4_2", FASTSETUP_STEP4_2);

            tbk_FastSetupStep5.Text = Languages.Translator.GetString("FASTSETUP_STEP5", FASTSETUP_STEP5);
            btn_SetDetector.Content = Languages.Translator.GetString("FASTSETUP_PLACEDET", "Set detector");

            tbk_FastSetupStep6_1.Text = Languages.Translator.GetString("FASTSETUP_STEP6_1", FASTSETUP_STEP6_1);
            tbk_FastSetupStep6_2.Text = Languages.Translator.GetString("FASTSETUP_STEP6_2", FASTSETUP_STEP6_2);
 
            tbk_FastSetupStep7_1.Text = Languages.Translator.GetString("FASTSETUP_STEP7_1", FASTSETUP_STEP7_1);
            rbn_ReturnType.Content = Languages.Translator.GetString("FASTSETUP_STEP7_2", FASTSETUP_STEP7_2);
            rbn_OpenType.Content = Languages.Translator.GetString("FASTSETUP_STEP7_3", FASTSETUP_STEP7_3);
            tbk_FastSetupStep7_4.Text = Languages.Translator.GetString("FASTSETUP_STEP7_4", FASTSETUP_STEP7_4);
            tbk_FastSetupStep7_5.Text = Languages.Translator.GetString("FASTSETUP_STEP7_5", FASTSETUP_STEP7_5);

            tbk_FastSetupStep8_1.Text = Languages.Translator.GetString("HOLESIZES_POINTRADIUS", "Sampling point radius") + " (" + Languages.Translator.GetString("COMMON_METRES", "m") + ")";
            tbk_FastSetupStep8_2.Text = Languages.Translator.GetString("FASTSETUP_STEP8_2", FASTSETUP_STEP8_2);

            tbk_FastSetupStep9.Text = Languages.Translator.GetString("FASTSETUP_STEP9", FASTSETUP_STEP9);
            btn_DrawPipes.Content = Languages.Translator.GetString("FASTSETUP_DRAWPIPES", "Draw pipes");

            tbk_FastSetupStep10.Text = Languages.Translator.GetString("FASTSETUP_STEP10", FASTSETUP_STEP10);
            btn_SetEndcap.Content = Languages.Translator.GetString("FASTSETUP_ENDCAP", "Set endcap");

            tbk_FastSetupStep11.Text = Languages.Translator.GetString("FASTSETUP_STEP11", FASTSETUP_STEP11);
            btn_SetHoles.Content = Languages.Translator.GetString("FASTSETUP_SETHOLES", "Set holes");

            tbk_FastSetupStep12.Text = Languages.Translator.GetString("FASTSETUP_STEP12", FASTSETUP_STEP12);
            btn_Calculate.Content = Languages.Translator.GetString("MENUITEM_CALCULATE", "Calculate");
        }
        #endregion Process strings
        #region Process steps
        /// <summary>
        /// Makes the panel and buttons for the current _step visible, and at step 5 first checks
        /// for a placed detector and prepares the type list.
        /// </summary>
        void ManageSteps()
        {
            try
            {
                // All twelve panels and seven action buttons are hidden first so that only those
                // listed under the current case end up visible; Cancel is never hidden here.
                Step1.Visibility = System.Windows.Visibility.Hidden;
                Step2.Visibility = System.Windows.Visibility.Hidden;
                Step3.Visibility = System.Windows.Visibility.Hidden;
                Step4.Visibility = System.Windows.Visibility.Hidden;
                Step5.Visibility = System.Windows.Visibility.Hidden;
                Step6.Visibility = System.Windows.Visibility.Hidden;
                Step7.Visibility = System.Windows.Visibility.Hidden;
                Step8.Visibility = System.Windows.Visibility.Hidden;
                Step9.Visibility = System.Windows.Visibility.Hidden;
                Step10.Visibility = System.Windows.Visibility.Hidden;
                Step11.Visibility = System.Windows.Visibility.Hidden;
                Step12.Visibility = System.Windows.Visibility.Hidden;
                
                btn_Next.Visibility = System.Windows.Visibility.Hidden;
                btn_Back.Visibility = System.Windows.Visibility.Hidden;
                btn_SetDetector.Visibility = System.Windows.Visibility.Hidden;
                btn_DrawPipes.Visibility = System.Windows.Visibility.Hidden;
                btn_SetEndcap.Visibility = System.Windows.Visibility.Hidden;
                btn_SetHoles.Visibility = System.Windows.Visibility.Hidden;
                btn_Calculate.Visibility = System.Windows.Visibility.Hidden;

                // Back is re-enabled on every pass and disabled again only for steps 0 and 5.
                btn_Back.IsEnabled = true;

                // Step 5 is reached after the detector tool was started; this block confirms a
                // detector exists before the type panel is shown.
                if (_step == 5)
                {
                    // No root item, a root item with no pipe run, or a pipe run without a detector
                    // each lower _step to 4, so the placement panel with Set detector is shown
                    // again instead of the type panel.
                    if (MainWindow.Singleton.mainTreeView.Items.Count == 0)
                    {
                        _step--;
                    }
                    else
                    {
                        System.Windows.Controls.TreeViewItem item = (System.Windows.Controls.TreeViewItem)MainWindow.Singleton.mainTreeView.Items[0];
                        if (item.Items.Count == 0)
                        {
                            _step--;
                        }
                        else
                        {
                            System.Windows.Controls.TreeViewItem pipeRun = (System.Windows.Controls.TreeViewItem)item.Items[0];
                            _detector = Pipecad.Singleton.ObjectsDatabase.GetDetectorFromPipeRun(pipeRun);
                            if (_detector == null)
                            {
                               _step--;
                            }
                            else
                            {
                                // The combo box is filled once per window; later activations at
                                // step 5 keep the existing items and selection.
                                if (cbx_TypeSelect.Items.Count == 0)
                                {
                                    // Add types to the combo boxes;
                                    Core.ComboboxItem micra10Item = new Core.ComboboxItem();
                                    Core.ComboboxItem miltisenseItem = new Core.ComboboxItem();
                                    // The loop body ends with break, so it runs at most once: it
                                    // adds MULTISENSE at index 0 and MICRA10 at index 1, and adds
                                    // nothing when GetNumberOfDetectorTypes returns zero or less.
                                    for (int i = 0; i < _detector.GetNumberOfDetectorTypes(); i++)
                                    {
                                        string text;
                                        Misc.XmlReader.Node node;
                                        node = CadObjects.DetectorObject.GetXMLNode(CadObjects.DetectorObject.detectorType.MULTISENSE);
                                        // The enum name is passed as the default for the displayed
                                        // detector name.
                                        text = Misc.XmlReader.Singleton.GetData(Misc.XmlReader.Title.DETECTOR_NAME, node, CadObjects.DetectorObject.detectorType.MULTISENSE.ToString());
                                        miltisenseItem.Text = text;
                                        miltisenseItem.Value = CadObjects.DetectorObject.detectorType.MULTISENSE;
                                        if (miltisenseItem != null)
                                        {
                                            cbx_TypeSelect.Items.Add(miltisenseItem);
                                        }
                                        node = CadObjects.DetectorObject.GetXMLNode(CadObjects.DetectorObject.detectorType.MICRA10);
                                        text = Misc.XmlReader.Singleton.GetData(Misc.XmlReader.Title.DETECTOR_NAME, node, CadObjects.DetectorObject.detectorType.MICRA10.ToString());
                                        micra10Item.Text = text;
                                        micra10Item.Value = CadObjects.DetectorObject.detectorType.MICRA10;
                                        if (micra10Item != null)
                                        {
                                            cbx_TypeSelect.Items.Add(micra10Item);
                                        }
                                        break;
                                    }
                                    // After Loaded has run, the selection follows
                                    // selectedDetector; before that it does so only when
                                    // selectedDetector matches the detector's own type, and
                                    // otherwise the first item is chosen.
                                    if (!FirstTime)
                                       SetDetectorType(micra10Item, miltisenseItem);
                                    else if (selectedDetector == _detector.GetDetectorType())
                                       SetDetectorType(micra10Item, miltisenseItem);
                                    else 
                                       cbx_TypeSelect.SelectedIndex = 0;
                                    // Selecting a type raises cbx_TypeSelect_SelectionChanged,
                                    // which clears and refills the sub-types and selects a default
                                    // index; setting the part number afterwards replaces that
                                    // default with the detector's stored value.
                                    cbx_SubTypeSelect.SelectedIndex = _detector.PartNumber;                                      
                                }
                            }
                        }
                    }
                }
                // Steps 4, 8, 9 and 10 show no Next or Back, only an action button that passes
                // control to the main window; step 5 disables Back so the wizard cannot return to
                // the placement panel.
                switch (_step)
                {
                    case 0:
                        Step1.Visibility = System.Windows.Visibility.Visible;
                        btn_Back.Visibility = System.Windows.Visibility.Visible;
                        btn_Next.Visibility = System.Windows.Visibility.Visible;
                        btn_Back.IsEnabled = false;
                        break;
                    case 1:
                        Step2.Visibility = System.Windows.Visibility.Visible;
                        btn_Back.Visibility = System.Windows.Visibility.Visible;
                        btn_Next.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case 2:
                        Step3.Visibility = System.Windows.Visibility.Visible;
                        btn_Back.Visibility = System.Windows.Visibility.Visible;
                        btn_Next.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case 3:
                        Step4.Visibility = System.Windows.Visibility.Visible;
                        btn_Back.Visibility = System.Windows.Visibility.Visible;
                        btn_Next.Visibility = System.Windows.Visibility.Visible;
                        System.Windows.Controls.Image image4 = (System.Windows.Controls.Image)this.FindName("step4Image");
                        // The same detector picture is assigned from a relative path each time one
                        // of these panels is shown.
                        image4.Source = new BitmapImage(new Uri("../images/detector_front.gif", UriKind.Relative));
                        break;
                    case 4:
                        Step5.Visibility = System.Windows.Visibility.Visible;
                        btn_SetDetector.Visibility = System.Windows.Visibility.Visible;
                        System.Windows.Controls.Image image5 = (System.Windows.Controls.Image)this.FindName("step5Image");
                        image5.Source = new BitmapImage(new Uri("../images/detector_front.gif", UriKind.Relative));
                        break;
                    case 5:
                        Step6.Visibility = System.Windows.Visibility.Visible;
                        btn_Back.Visibility = System.Windows.Visibility.Visible;
                        btn_Next.Visibility = System.Windows.Visibility.Visible;
                        btn_Back.IsEnabled = false;
                        System.Windows.Controls.Image image6 = (System.Windows.Controls.Image)this.FindName("step6Image");
                        image6.Source = new BitmapImage(new Uri("../images/detector_front.gif", UriKind.Relative));
                        break;
                    case 6:
                        Step7.Visibility = System.Windows.Visibility.Visible;
                        btn_Back.Visibility = System.Windows.Visibility.Visible;
                        btn_Next.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case 7:
                        Step8.Visibility = System.Windows.Visibility.Visible;
                        btn_Back.Visibility = System.Windows.Visibility.Visible;
                        btn_Next.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case 8:
                        Step9.Visibility = System.Windows.Visibility.Visible;
                        btn_DrawPipes.Visibility = System.Windows.Visibility.Visible;
                        System.Windows.Controls.Image image9 = (System.Windows.Controls.Image)this.FindName("step9Image");
                        image9.Source = new BitmapImage(new Uri("../images/detector_front.gif", UriKind.Relative));
                        break;
                    case 9:
                        Step10.Visibility = System.Windows.Visibility.Visible;
                        btn_SetEndcap.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case 10:
                        Step11.Visibility = System.Windows.Visibility.Visible;
                        btn_SetHoles.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case 11:
                        Step12.Visibility = System.Windows.Visibility.Visible;
                        btn_Calculate.Visibility = System.Windows.Visibility.Visible;
                        break;
                }
            }
            catch { }
        }
        /// <summary>
        /// As called from ManageSteps, item1 is the MICRA10 entry and item the MULTISENSE entry;
        /// any other selectedDetector value falls back to the first entry.
        /// </summary>
        private void SetDetectorType(Core.ComboboxItem item1, Core.ComboboxItem item)
        {
          if (selectedDetector == CadObjects.DetectorObject.detectorType.MULTISENSE)
            cbx_TypeSelect.SelectedItem = item;
           else if (selectedDetector == CadObjects.DetectorObject.detectorType.MICRA10)
            cbx_TypeSelect.SelectedItem = item1;
           else 
             cbx_TypeSelect.SelectedIndex = 0;
            
        }
        #endregion Process steps
        #region Events and methods
        /// <summary>
        /// Also sets detectorDefaultHeight to -1 in the main window; Close then raises Closed,
        /// which resets _step as well.
        /// </summary>
        void btn_Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            singleton = null;
            MainWindow.Singleton.detectorDefaultHeight = -1;
            Close();
        }

        /// <summary>
        /// Runs the apply method for the current step, then advances. A DoStep method that rejects
        /// input lowers _step first, so the increment below cancels out and the same panel is shown
        /// again. Example: at _step 2 with an invalid length, DoStep2 sets _step to 1, the
        /// increment restores 2, and the room-size panel stays.
        /// </summary>
        void btn_Next_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_step == 1) DoStep1();
            else if (_step == 2) DoStep2();
            // After DoStep2 _step is either 2 or 1, and after DoStep3 it is 3 or 2, so none of the
            // later conditions can match in the same click.
            if (_step == 3) DoStep3();
            if (_step == 5) DoStep5();
            if (_step == 7) DoStep7();
            _step++;
            ManageSteps();
        }

        void btn_Back_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Back only moves the panel; nothing entered earlier is undone or re-applied.
            _step--;
            ManageSteps();
        }

        /// <summary>
        /// Starts the main window's detector tool, moves to step 5 and hides rather than closes the
        /// window, so singleton and _step survive; the next activation runs ManageSteps, which
        /// checks that a detector was placed.
        /// </summary>
        void btn_SetDetector_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            MainWindow.Singleton.button_Detector_Click(null, null);
            _step++;
            this.Hide();
        }

        /// <summary>
        /// Runs on every activation, including when the hidden wizard is shown again after a
        /// drawing tool, so the visible panel follows _step and the step 5 check is repeated.
        /// </summary>
        void Window_Activated(object sender, System.EventArgs e)
        {
            ManageSteps();
        }
        /// <summary>
        /// Same pattern as Set detector: starts the pipe tool, moves to step 9 and hides the
        /// window.
        /// </summary>
        void btn_DrawPipes_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            MainWindow.Singleton.button_Pipe_Click(null, null);
            _step++;
            this.Hide();
        }

        /// <summary>
        /// Starts the endcap tool, moves to step 10 and hides the window.
        /// </summary>
        void btn_SetEndcap_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            MainWindow.Singleton.button_Endcap_Click(null, null);
            _step++;
            this.Hide();
        }

        /// <summary>
        /// Starts the hole tool, moves to step 11 and hides the window.
        /// </summary>
        void btn_SetHoles_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            MainWindow.Singleton.button_Hole_Click(null, null);
            _step++;
            this.Hide();
        }

        /// <summary>
        /// Last step: refreshes the 3D drawing, resets the wizard state, opens the Calculate dialog
        /// and closes; closing raises Closed, which calls CloseFastSetup again.
        /// </summary>
        void btn_Calculate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Misc.Populate3D.Singleton.RefreshDrawing();
            _step = 0;
            singleton = null;
            PipeCAD.Dialogs.Calculate form = new PipeCAD.Dialogs.Calculate();
            form.Show();
            singleton = null;
            this.Close();
        }
        /// <summary>
        /// Removing a freshly created delegate works because delegates compare equal by target and
        /// method, so this detaches the handler added in the constructor.
        /// </summary>
        void Window_Closed(object sender, EventArgs e)
        {
            CloseFastSetup();
            Languages.Translator.Singleton.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Translator_PropertyChanged);
        }

        /// <summary>
        /// Static so other code can reset the wizard state; it clears step and singleton but does
        /// not close any window.
        /// </summary>
        public static void CloseFastSetup()
        {
            _step = 0;
            singleton = null;
        }

        /// <summary>
        /// Copies the three project fields into the project properties; runs when Next is pressed
        /// at _step 1, while panel Step2 is visible, and never rejects input.
        /// </summary>
        void DoStep1()
        {
            Misc.ProjProperties.Singleton.Designer = tbx_sumDesigner.Text;
            Misc.ProjProperties.Singleton.Installer = tbx_sumInstaller.Text;
            Misc.ProjProperties.Singleton.Location = tbx_sumLocation.Text;
        }

        /// <summary>
        /// Validates the room size, adjusts the snap settings and draws the room outline; runs at
        /// _step 2, and every rejection lowers _step so Next leaves the panel unchanged.
        /// </summary>
        void DoStep2()
        {
            try
            {
                // The object database is cleared and replaced before any parsing, so pressing Next
                // here discards all existing objects even when the dimensions are then rejected.
                Pipecad.Singleton.ObjectsDatabase.ClearAll();
                Pipecad.Singleton.ObjectsDatabase = new Core.PipecadObjectDatabase();
                // Each failed parse returns at once, in the order length, height, width.
                if (!Languages.Translator.Singleton.ParseTextBox(ref _length, tbx_outlineLength, Languages.ErrorMsg.ErrorType.ERR_FASTSETUP_DIMENSION, UnitTypeConversion.DIST))
                {
                    _step--;
                    return;
                }
                if (!Languages.Translator.Singleton.ParseTextBox(ref _height, tbx_outlineHeight, Languages.ErrorMsg.ErrorType.ERR_FASTSETUP_DIMENSION, UnitTypeConversion.DIST))
                {
                    _step--;
                    return;
                }
                if (!Languages.Translator.Singleton.ParseTextBox(ref _width, tbx_outlineWidth, Languages.ErrorMsg.ErrorType.ERR_FASTSETUP_DIMENSION, UnitTypeConversion.DIST))
                {
                    _step--;
                    return;
                }

                // Check if the values are within limits
                double _minDim = Languages.Translator.Singleton.Convert2Feet(1, UnitTypeConversion.DIST);
                // Both limits pass 1 and 200 through Convert2Feet; each dimension must lie between
                // them, with the bounds themselves accepted.
                double _maxDim = Languages.Translator.Singleton.Convert2Feet(200, UnitTypeConversion.DIST);
                if (_length < _minDim || _width < _minDim || _height < _minDim || _length > _maxDim || _width > _maxDim || _height > _maxDim)
                {
                    Languages.ErrorMsg.ShowError(Languages.ErrorMsg.ErrorType.ERR_FASTSETUP_DIMENSION, System.Windows.MessageBoxImage.Hand);
                    _step--;
                    return;
                }

                // Example: 10, 5 and 3 leave _resolution unchanged; 10.5, 5 and 3 set it to 0.1.
                if ((_length % 1 != 0) || (_width % 1 != 0) || (_height % 1 != 0))
                    _resolution = 0.1;

                // Example: length 10, width 5 and height 3 give 20 + 10 + 5 + 3 = 38.
                _area = 20 + _length + _width + _height;
                // Min and Max mean the zoomer settings here only become finer or larger than their
                // current values.
                Misc.Zoomer.Singleton.Granularity = Math.Min(Misc.Zoomer.Singleton.Granularity, _resolution);
                Misc.Zoomer.Singleton.Area = Math.Max(Misc.Zoomer.Singleton.Area, _area);
                Misc.Zoomer.Singleton.ResizeSnap();
                // Formatting with "0.00" and then replacing a comma with a period stores a period
                // separator whatever the culture: 38 becomes "38.00", and a culture that prints
                // "38,00" also yields "38.00".
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.SNAP, XmlReader.InternalNode.AREA, _area.ToString("0.00").Replace(',', '.'));
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.SNAP, XmlReader.InternalNode.GRANULARITY, _resolution.ToString("0.00").Replace(',', '.'));

                PiperunManager.Singleton.CurrentView = Core.Common.View.PLAN_VIEW;
                MainWindow.Singleton.RefreshViewsBackground(MainWindow.Singleton.menuItem_PlanView);
                // With no root tree item the outline is skipped, yet the step still counts as done
                // because _step is left unchanged.
                if (MainWindow.Singleton.mainTreeView.Items.Count == 0) return;
                TreeViewItem treeItem = (TreeViewItem)MainWindow.Singleton.mainTreeView.Items[0];
                // endX ends up 0, so the corners span X from 0 to _length, the second coordinate
                // from 0 to _height and Z from 0 to _width. Example with length 10, height 3,
                // width 5: s1 (0,3,0), e1 (10,3,0), s2 (10,0,0), e2 (0,0,0), and s3 to e4 are the
                // same points at Z 5.
                double startX = 0;
                double startZ = 0;
                double endX = _width + startX;
                endX = 0;
                Misc.Coordinate s1 = new Misc.Coordinate(startX, endX + _height, startZ);
                Misc.Coordinate e1 = new Misc.Coordinate(startX + _length, endX + _height, startZ);
                Misc.Coordinate s2 = new Misc.Coordinate(startX + _length, endX, startZ);
                Misc.Coordinate e2 = new Misc.Coordinate(startX, endX, startZ);

                Misc.Coordinate s3 = new Misc.Coordinate(startX, endX + _height, _width);
                Misc.Coordinate e3 = new Misc.Coordinate(startX + _length, endX + _height, _width);
                Misc.Coordinate s4 = new Misc.Coordinate(startX + _length, endX, _width);
                Misc.Coordinate e4 = new Misc.Coordinate(startX, endX, _width);

                // Create four outline objects to make the first long wall of the room
                Pipecad.Singleton.AddObject(new OutlineObject(s1, e1, treeItem));
                Pipecad.Singleton.AddObject(new OutlineObject(e1, s2, treeItem));
                Pipecad.Singleton.AddObject(new OutlineObject(s2, e2, treeItem));
                Pipecad.Singleton.AddObject(new OutlineObject(e2, s1, treeItem));

                // Create four outline objects to make the opposite long wall of the room
                Pipecad.Singleton.AddObject(new OutlineObject(s3, e3, treeItem));
                Pipecad.Singleton.AddObject(new OutlineObject(e3, s4, treeItem));
                Pipecad.Singleton.AddObject(new OutlineObject(s4, e4, treeItem));
                Pipecad.Singleton.AddObject(new OutlineObject(e4, s3, treeItem));

                // Create four outline objects joining the corners of the two walls
                Pipecad.Singleton.AddObject(new OutlineObject(s1, s3, treeItem));
                Pipecad.Singleton.AddObject(new OutlineObject(e1, e3, treeItem));
                Pipecad.Singleton.AddObject(new OutlineObject(s2, s4, treeItem));
                Pipecad.Singleton.AddObject(new OutlineObject(e2, e4, treeItem));

                // Objects are redrawn and the 3D drawing refreshed once, after all twelve edges
                // have been added.
                Pipecad.Singleton.RedrawAllObjects(true);
                Misc.Populate3D.Singleton.RefreshDrawing();
            }
            catch { }
        }

        /// <summary>
        /// Validates the detector mounting height at _step 3 and passes it to the main window as
        /// detectorDefaultHeight.
        /// </summary>
        void DoStep3()
        {
            try
            {
                if (!Languages.Translator.Singleton.ParseTextBox(ref _defHeight, tbx_detectorHeight, Languages.ErrorMsg.ErrorType.ERR_FASTSETUP_DETECTORHEIGHT, UnitTypeConversion.DIST))
                {
                    _step--;
                    return;
                }
                // Example: with a room height of 3, entering 3.5 is rejected and 3 is accepted.
                if (_defHeight > _height)
                {
                    Languages.ErrorMsg.ShowError(Languages.ErrorMsg.ErrorType.ERR_FASTSETUP_DETECTORHEIGHT, System.Windows.MessageBoxImage.Hand);
                    _step--;
                    return;
                }
                // A separate range of -50 to 50 also applies; negative heights pass the check
                // above.
                if ((_defHeight > 50) || (_defHeight < -50))
                {
                    Languages.ErrorMsg.ShowError(Languages.ErrorMsg.ErrorType.ERR_FASTSETUP_DETECTORHEIGHTRANGE, System.Windows.MessageBoxImage.Hand);
                    _step--;
                    return;
                }
                if (_defHeight % 1 != 0)
                    _resolution = 0.1;
                // The main window keeps this value until Cancel sets it to -1.
                MainWindow.Singleton.detectorDefaultHeight = _defHeight;
                Misc.Zoomer.Singleton.Granularity = Math.Min(Misc.Zoomer.Singleton.Granularity, _resolution);
                Misc.Zoomer.Singleton.ResizeSnap();
            }
            catch { }
        }

        /// <summary>
        /// Applies the wizard choices to the detector at _step 5: height, type and sub-type, then
        /// updates the main window menus for it. It relies on _detector set by ManageSteps; if that
        /// is null, the exception is discarded by the catch.
        /// </summary>
        void DoStep5()
        {
            try
            {
                Misc.Coordinate currentPos = _detector.StartPosition;
                // Only the height coordinate changes; X and Z stay where the detector was placed.
                _detector.MoveStartPosition(new Misc.Coordinate(currentPos.X, _defHeight, currentPos.Z));
                _detector.SetDetectorType(selectedDetector);
                // The part number is the sub-type combo index, which is -1 when nothing is
                // selected.
                _detector.PartNumber = cbx_SubTypeSelect.SelectedIndex;
                // The menus are updated only after the type and part number are set on the
                // detector.
                MainWindow.Singleton.AddMenuAspiratorSpeed(_detector);
                PiperunManager.EnablePipeRunMenus(_detector);
            }
            catch { }
        }

        /// <summary>
        /// Validates the sampling point radius at _step 7 and stores it in HoleSizes.
        /// </summary>
        void DoStep7()
        {
            try
            {
                double pointRadius = 0;
                if (!Languages.Translator.Singleton.ParseTextBox(ref pointRadius, tbx_pointRadius, Languages.ErrorMsg.ErrorType.ERR_HOLESIZE_POINTRADIUS, UnitTypeConversion.DIST))
                {
                    _step--;
                    return;
                }
                Languages.ErrorMsg.ErrorType err = Misc.HoleSizes.CheckPointRadius(pointRadius);
                if (err != Languages.ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    // _step is lowered before the message box so the Next handler's increment
                    // leaves this panel in place.
                    _step--;
                    Languages.ErrorMsg.ShowError(err, System.Windows.MessageBoxImage.Hand);
                    return;
                }
                Misc.HoleSizes.Singleton.PointRadius = pointRadius;
            }
            catch { }
        }
        #endregion
        /// <summary>
        /// Escape behaves exactly like Cancel.
        /// </summary>
        void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                btn_Cancel_Click(null, null);
            }
        }

        /// <summary>
        /// Refills the sub-types whenever the type changes; the list is cleared before the null
        /// check, so an empty selection also empties it.
        /// </summary>
        private void cbx_TypeSelect_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            cbx_SubTypeSelect.Items.Clear();
            if (cbx_TypeSelect == null || cbx_TypeSelect.SelectedValue == null) return;
            // With no SelectedValuePath, SelectedValue is the ComboboxItem itself, whose Value
            // holds the enum.
            selectedDetector = (CadObjects.DetectorObject.detectorType)((Core.ComboboxItem)cbx_TypeSelect.SelectedValue).Value;
            // _detector is non-null here because the type list is only filled after ManageSteps
            // has found a detector.
            _detector.SetDetectorProperties();
            Misc.XmlReader.Node node = CadObjects.DetectorObject.GetXMLNode(selectedDetector);
            AddSubTypes(node);
        }

        /// <summary>
        /// Lists the description of every product whose Id matches the node's id, in list order,
        /// then selects a default index read from the node's HOLECALCOPTIONS internal data, or 0
        /// when that text is not an integer.
        /// </summary>
        private void AddSubTypes(Misc.XmlReader.Node node)
        {
            string id = Misc.XmlReader.Singleton.GetIdFromNode(node);
            int defaultIndex;
            IEnumerable<Misc.XmlProductObject> productObjects = Misc.XmlReader.Singleton.XmlProductList.Where(x => x.Id == id);
            foreach (Misc.XmlProductObject product in productObjects)
            {
                cbx_SubTypeSelect.Items.Add(product.Description);
            }
            if (!Int32.TryParse(Misc.XmlReader.Singleton.GetInternalData(Misc.XmlReader.InternalTitle.HOLECALCOPTIONS, node, Misc.XmlReader.InternalNode.DEFAULT), out defaultIndex))
            {
                defaultIndex = 0;
            }
            cbx_SubTypeSelect.SelectedIndex = defaultIndex;
        }
        private void TextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            CheckIsNumeric((System.Windows.Controls.TextBox)sender, e);
        }
        /// <summary>
        /// Allows a typed character only if it parses as a decimal on its own, or if it is "."
        /// added to non-empty text that has no dot yet. Example: "12" then "." is allowed; "1.5"
        /// then "." and an empty box then "." are blocked. The check looks at the whole text, not
        /// at the caret position.
        /// </summary>
        private void CheckIsNumeric(System.Windows.Controls.TextBox sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            decimal number;
            bool dotCondition = sender.Text.IndexOf(".") < 0 && e.Text.Equals(".")&&(sender.Text.Length>0);
            bool isDecimal = Decimal.TryParse(e.Text, out number);
            if (!(isDecimal || dotCondition))
                e.Handled = true;
        }
        /// <summary>
        /// Blocks any input that contains a character other than a digit or a hyphen, so "." and
        /// "," are rejected here while "7" and "-" pass.
        /// </summary>
        private void PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9-]+");
             e.Handled = regex.IsMatch(e.Text);
         
        }
    }
}
