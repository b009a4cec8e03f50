/*
 * Lets the user edit a detector's position, type, oblique mode and sub-type. The detector-taking
 * constructor fills the form and picks a type. Picking a type fires the selection handler, which
 * updates the static selectedDetector and reloads the sub-type list. On OK the input is checked,
 * holes and pipe runs that exceed the new type's limits are removed after the user agrees, and the
 * values are written back to the detector and stored as defaults for later dialogs. Closing the
 * window deselects the detector and clears its dialog reference.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using PipeCAD.CadObjects;
using PipeCAD.Core;
using PipeCAD.Drawings;
using PipeCAD.Languages;
using PipeCAD.Misc;

namespace PipeCAD.Dialogs
{
    /// <summary>
    /// Interaction logic for DetectorProperties.xaml
    /// </summary>
    public partial class DetectorProperties
    {

        private DetectorObject _detector; // <- the detector being edited
        bool FirstTime = true;
        /// <summary>
        /// Static, so it is shared by every instance of this dialog and keeps the last chosen type
        /// after a dialog closes.
        /// </summary>
        private static DetectorObject.detectorType selectedDetector;

        public DetectorProperties()
        {
            InitializeComponent();
            btn_OK.Focus();
        }
        public void OnLoad(object sender, RoutedEventArgs e)
        {
            if (FirstTime)
            {
                FirstTime = false;
            }
        }


        /// <summary>
        /// The detector must be assigned before any type is selected, because the selection handler
        /// calls into it.
        /// </summary>
        public DetectorProperties(DetectorObject detector)
            : this()
        {
            // store the handle to the detector so we can update it:
            _detector = detector;
            bool isOblique = _detector.IsOblique;
            // load the detector position into the form:
            Coordinate p = _detector.StartPosition;
            tbx_x.Text = p.X.ToString();
            tbx_y.Text = p.Y.ToString();
            tbx_z.Text = p.Z.ToString();
            ComboboxItem itemMult = new ComboboxItem();
            ComboboxItem itemMicr = new ComboboxItem();
            //Loop through all possible detector types
            for (int i = 0; i < _detector.GetNumberOfDetectorTypes(); i++)
            {
                //Each detector has a corresponding xml node
                //Use this node to get the name
                //If name is in misc string within xml, use that prefered
                //Else use name of enum
                string type = XmlReader.Singleton.GetData(XmlReader.Title.DETECTOR_NAME, DetectorObject.GetXMLNode(DetectorObject.detectorType.MULTISENSE), DetectorObject.detectorType.MULTISENSE.ToString());
                itemMult.Text = type;
                itemMult.Value = DetectorObject.detectorType.MULTISENSE;
                if (itemMult != null && !cbx_TypeSelect.Items.Contains(itemMult))
                {
                    cbx_TypeSelect.Items.Add(itemMult);
                }

                type = XmlReader.Singleton.GetData(XmlReader.Title.DETECTOR_NAME, DetectorObject.GetXMLNode(DetectorObject.detectorType.MICRA10), DetectorObject.detectorType.MICRA10.ToString());
                itemMicr.Text = type;
                itemMicr.Value = DetectorObject.detectorType.MICRA10;
                if (itemMicr != null && !cbx_TypeSelect.Items.Contains(itemMicr))
                {
                    cbx_TypeSelect.Items.Add(itemMicr);
                }                           
            }
            // FirstTime is still true here because only OnLoad clears it, so the else-if or else
            // branch runs. Either way, selectedDetector equals the detector's own type before the
            // combobox selection is set.
            if (!FirstTime)
            {
                SetDetectorType(itemMicr, itemMult);
            }
            else if (selectedDetector == _detector.GetDetectorType())
            {
                SetDetectorType(itemMicr, itemMult);
            }
            else
            {
                selectedDetector = _detector.GetDetectorType();
                SetDetectorType(itemMicr, itemMult);
            }
            cbx_mode.IsChecked = isOblique;
            // This comes after the type selection because selecting a type refills the sub-type
            // list and selects the stored default index. The detector's own PartNumber then
            // replaces that index.
            cbx_SubTypeSelect.SelectedIndex = _detector.PartNumber;
        }
        /// <summary>
        /// item1 is the MICRA10 item and item is the MULTISENSE item, matching the order used by
        /// the caller. Setting SelectedItem fires cbx_TypeSelect_SelectionChanged. Any other type
        /// falls back to the first entry.
        /// </summary>
        private void SetDetectorType(ComboboxItem item1, ComboboxItem item)
        {
            if (selectedDetector == DetectorObject.detectorType.MULTISENSE)
            {
                cbx_TypeSelect.SelectedItem = item;
            }
            else if(selectedDetector == DetectorObject.detectorType.MICRA10)
            {
                cbx_TypeSelect.SelectedItem = item1;
            }
            else
            {
                cbx_TypeSelect.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Each string has an English fallback, which is used when the translator has no entry for
        /// the key.
        /// </summary>
        protected override void UpdateStrings()
        {
            Title = Translator.GetString("EDIT_DETECTOR_TITLE", "Detector properties");
            lbl_x.Content = Translator.GetString("COMMON_X", "X");
            lbl_y.Content = Translator.GetString("COMMON_Y", "Y");
            lbl_z.Content = Translator.GetString("COMMON_Z", "Z");
            lbl_type.Content = Translator.GetString("EDIT_DETECTOR_TYPE", "Detector type");
            btn_OK.Content = Translator.GetString("COMMON_OK", "OK");
            btnCancel.Content = Translator.GetString("COMMON_CANCEL", "Cancel");
            cbx_mode.Content = Translator.GetString("EDIT_DETECTOR_MODE", "Oblique mode");
        }

        protected override void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                double x = 0;
                double y = 0;
                double z = 0;
                // Each parse returns early on bad input, which leaves the dialog open and the
                // detector unchanged.
                if (!Translator.Singleton.ParseTextBox(ref x, tbx_x, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1)) return;
                if (!Translator.Singleton.ParseTextBox(ref y, tbx_y, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1)) return;
                if (!Translator.Singleton.ParseTextBox(ref z, tbx_z, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1)) return;

                var newCoordinate = new Coordinate(x, y, z);

                var error = Zoomer.Singleton.IsCoordinateValid(ref newCoordinate);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error);
                    return;
                }


                // The coordinate must pass both the drawing-wide check and the detector's own
                // check before anything is deleted.
                error = _detector.CheckNewCoordinate(newCoordinate);
                if (error != ErrorMsg.ErrorType.ERR_NOERROR)
                {
                    ErrorMsg.ShowError(error);
                    return;
                }

                var db = Pipecad.Singleton.ObjectsDatabase;

                var layer = _detector.Layer;
                if (layer.HasItems)
                {
                    foreach (TreeViewItem child in layer.Items)
                    {
                        // Each child layer is checked against the hole limit of the newly selected
                        // type, not the detector's current type. Endcaps are kept when the extra
                        // holes are deleted.
                        if (db.GetNumOfHoles(child) > DetectorObject.MaxHoles[(int)selectedDetector])
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_MAXHOLES);
                            if (!DoYouWantToContinue(child, db))
                                return;

                            db.DeleteAllHolesExceptEndcaps(child);
                            Pipecad.Singleton.RedrawAllObjects(false);
                        }
                    }
                }

                if (layer.HasItems)
                {
                    // count is 1-based, so with maxRuns = 2 the first two child layers are kept
                    // and only the third and later ones can be cleared. A child must also have a
                    // Tag greater than zero and contain objects.
                    int count = 1;
                    bool needsUpdating = false;
                    int maxRuns = DetectorObject.NumberOfPipeRuns[(int)selectedDetector];
                    foreach (TreeViewItem child in layer.Items)
                    {
                        if (count > maxRuns && (int)child.Tag > 0 && db.GetObjectsInPipeRun(child).Count() > 0) //Don't delete part of main pipe run
                        {
                            // The question is asked once at most; after the first yes, the
                            // remaining layers over the limit are cleared without asking. Holes
                            // already deleted in the previous loop stay deleted if the user
                            // declines here.
                            if (!needsUpdating && !ErrorMsg.ShowQuestion(ErrorMsg.ErrorType.ERR_CADOBJECT_PIPESNOTALLOWED))
                                return;
                            needsUpdating = true;

                            db.DeleteAllObjectsInLayer(child);
                            Pipecad.Singleton.RedrawAllObjects(false);
                            PiperunManager.Singleton.SelectPipeRun((int)_detector.Layer.Tag, true);
                        }
                        count++;
                    }
                }
                
                if(cbx_mode.IsChecked == true)
                {
                    _detector.IsOblique = true;
                }
                else
                {
                    _detector.IsOblique = false;
                }
                _detector.MoveStartPosition(newCoordinate);
                _detector.SetDetectorType(selectedDetector);
                // The type is saved as its integer value, and the sub-type index is saved under
                // the type's node. AddSubTypes reads that index back as the default.
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.InternalNode.TYPE, ((int)selectedDetector).ToString());        
                _detector.PartNumber = cbx_SubTypeSelect.SelectedIndex;
                XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, DetectorObject.GetXMLNode(selectedDetector), XmlReader.InternalNode.DEFAULT, cbx_SubTypeSelect.SelectedIndex.ToString());
                // Only MULTISENSE keeps the alarm factor; any other type switches it off.
                if (_detector.GetDetectorType() != DetectorObject.detectorType.MULTISENSE)
                {
                    _detector.AlarmFactorActivated = false;
                }
                MainWindow.Singleton.AddMenuAspiratorSpeed(_detector);
                PiperunManager.EnablePipeRunMenus(_detector);
                Populate3D.Singleton.RefreshDrawing();
            }
            catch (Exception ex)
            {
                // On an exception the dialog stays open, because Close is reached only when the
                // try block completes.
                MessageBox.Show(ex.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            this.Close();
        }
        /// <summary>
        /// Returns true without asking when the layer has no holes other than endcaps. Otherwise
        /// the user's answer decides whether the holes are deleted.
        /// </summary>
        private bool DoYouWantToContinue(TreeViewItem layer, PipecadObjectDatabase database)
        {
            foreach (CadObject co in database.CadObjectsDatabase)
            {
                if (co is HoleObject && co.Layer == layer && !(co is EndcapObject)) //found at least one hole
                {
                    return ErrorMsg.ShowQuestion(ErrorMsg.ErrorType.ERR_AUTOADD_WARNING);
                }
            }
            return true;
        }

        protected override void Window_Closing(object sender, System.EventArgs e)
        {
            _detector.IsSelected = false;
            // Clearing this reference detaches the dialog from the detector it was editing.
            _detector.PropertiesDialog = null;
            base.Window_Closing(sender, e);
        }

        private void cbx_TypeSelect_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The list is cleared before the null check, so it stays empty while no type is
            // selected.
            cbx_SubTypeSelect.Items.Clear();
            if (cbx_TypeSelect != null && cbx_TypeSelect.SelectedValue != null)
            {
                // The static field is updated here, so OK uses whatever type was last picked in
                // the combobox.
                selectedDetector = (DetectorObject.detectorType)((ComboboxItem)cbx_TypeSelect.SelectedValue).Value;
                _detector.SetDetectorProperties();
                XmlReader.Node node = DetectorObject.GetXMLNode(selectedDetector);
                AddSubTypes(node);
            }
        }
        private void AddSubTypes(XmlReader.Node node)
        {
            var id = XmlReader.Singleton.GetIdFromNode(node);
            // One entry is added for each product whose Id matches the node's id. If none match,
            // the id itself becomes the only entry.
            foreach(XmlProductObject prod in XmlReader.Singleton.XmlProductList.Where(x => x.Id == id))
            {
                cbx_SubTypeSelect.Items.Add(prod.Description);
            }
            if (cbx_SubTypeSelect.Items.Count == 0)
            {
                cbx_SubTypeSelect.Items.Add(id);
            }
            int defaultIndex;
            // A missing or non-numeric stored default falls back to index 0. For example, a stored
            // "2" selects the third entry.
            if(!int.TryParse(XmlReader.Singleton.GetInternalData(XmlReader.InternalTitle.HOLECALCOPTIONS, node, XmlReader.InternalNode.DEFAULT), out defaultIndex))
            {
                defaultIndex = 0;
            }
            cbx_SubTypeSelect.SelectedIndex = defaultIndex;
        }
    }
}
