/*
 * Lets the user pick the default pipe type and set the pipe clip spacing and clip type. The type
 * list is built from the internal PIPES nodes, each a comma-separated string whose fourth field is
 * the display text, paired by index with the node names; New, Properties and Remove edit those
 * nodes through NewPipeType or XmlReader and then rebuild the list. OK stores the chosen type as
 * the PIPE default, reloads PipeTypeManager from the XML, and keeps the clip settings both in the
 * manager and in the XML. Type names are compared with spaces removed and case ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PipeCAD.Dialogs {
    
    
    /// <summary>
    /// PipeTypeDlg
    /// </summary>
    public partial class PipeTypeDlg : PipeCAD.Helpers.CustomWindow {
        
        /// <summary>
        /// Constructor
        /// </summary>
        public PipeTypeDlg() {
            // The clip spacing is shown with two decimals in the current culture, e.g. 1.5 as
            // 1.50, and the clip type is restored as a combo index.
            this.InitializeComponent();
            
            FillComboBox();
            this.tbx_clipSpacing.Text = PipeCAD.Misc.PipeTypeManager.pipeTypeManager.ClipsDistance.ToString("0.00");
            this.cbx_clipTypeSelect.SelectedIndex = PipeCAD.Misc.PipeTypeManager.pipeTypeManager.ClipType;

            // Set focus on OK button
            this.btn_Ok.Focus();
        }
        
        /// <summary>
        /// UpdateStrings
        /// </summary>
        protected override void UpdateStrings() {
            // Window title
            this.Title = Languages.Translator.GetString("PIPETYPE_TITLE", "Select pipe type");

            // Button contents
            this.lbl_pipeType.Content = PipeCAD.Languages.Translator.GetString("MENUITEM_PIPETYPE", "Pipe type");
            this.btn_remove.Content = Languages.Translator.GetString("COMMON_REMOVE", "Remove");
            this.btn_properties.Content = Languages.Translator.GetString("COMMON_PROPERTIES", "Properties");

            // Ok, Cancel, Help buttons
            this.btn_Ok.Content = Languages.Translator.GetString("COMMON_OK", "OK");
            this.btn_cancel.Content = Languages.Translator.GetString("COMMON_CANCEL", "Cancel");
            this.btn_help.Content = Languages.Translator.GetString("COMMON_HELP", "Help");
            this.btn_new.Content = Languages.Translator.GetString("COMMON_NEW", "New");

            this.lbl_clipSpacing.Content = Languages.Translator.GetString("NEWPIPE_CLIPSPACING", "Place one pipe clip every");
            this.lbl_meters.Content = Languages.Translator.GetString("COMMON_METRES", "m");
            this.lbl_clipType.Content = Languages.Translator.GetString("NEWPIPE_CLIPTYPE", "Pipe clip type");

            // Clip types are the product entries whose Id equals the id of the PIPECLIP node,
            // listed by description in product-list order, so ClipType is an index into this
            // order.
            IEnumerable<Misc.XmlProductObject> productList = Misc.XmlReader.Singleton.XmlProductList.Where(
                x => x.Id == Misc.XmlReader.Singleton.GetIdFromNode(Misc.XmlReader.Node.PIPECLIP)
                );

            foreach (Misc.XmlProductObject item in productList)
            {
                this.cbx_clipTypeSelect.Items.Add(item.Description);
            }

            // With no matching product one generic entry is listed so the combo is not empty; only
            // its Description is used.
            if (cbx_clipTypeSelect.Items.Count == 0)
            {
                Misc.XmlProductObject tmp = new Misc.XmlProductObject();
                tmp.Description = "Pipe Clip";
                tmp.Id = "PipeClip";
                tmp.PartNumber = "";
                cbx_clipTypeSelect.Items.Add(tmp.Description);
            }

            this.groupBox_PipeClip.Header = Languages.Translator.GetString("NEWPIPE_PIPECLIPS", "Pipe Clips");
        }
        
        /// <summary>
        /// FillComboBox
        /// </summary>
        private void FillComboBox()
        {
            // internalNodes and names are read as parallel lists: the node at index i is shown
            // with the name at the same index as its Value.
            String pipeDefault = Misc.XmlReader.Singleton.GetInternalData(Misc.XmlReader.InternalTitle.PIPE, Misc.XmlReader.InternalNode.DEFAULT);
            List<String> internalNodes = Misc.XmlReader.Singleton.GetInternalNodes(Misc.XmlReader.InternalTitle.PIPES);
            List<String> names = Misc.XmlReader.Singleton.GetInternalNodeNames(Misc.XmlReader.InternalTitle.PIPES);

            for (int i = 0; i < internalNodes.Count; i++)
            {
                ComboboxItem combo = new ComboboxItem();
                String[] splits = internalNodes[i].Split(',');
                // Nodes with fewer than four fields are skipped, so list positions need not match
                // node positions.
                if (splits.Count() >= 4)
                {
                    combo.Text = splits[3];
                    combo.Value = names[i];
                    this.cbx_typeSelect.Items.Add(combo);

                    // The stored default is matched ignoring spaces and case, e.g. a default of
                    // "standard pipe" selects "Standard Pipe"; if several match, the last one
                    // added stays selected.
                    if (splits[3].Replace(" ", "").Equals(pipeDefault.Replace(" ", ""), StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.cbx_typeSelect.SelectedIndex = this.cbx_typeSelect.Items.Count - 1;
                    }
                }
            }
        }
        
        /// <summary>
        /// List entry whose ToString returns Text, which is what the combo box shows; Value holds
        /// the node name used to remove or edit the node.
        /// </summary>
        public class ComboboxItem
        {
            public string Text { get; set; }
            public object Value { get; set; }

            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>
        /// remove button
        /// </summary>
        private void btn_remove_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.cbx_typeSelect.SelectedValue != null)
            {

                // At least one pipe type must remain, so removing the only entry shows an error
                // instead.
                if (this.cbx_typeSelect.Items.Count <= 1)
                {
                    Languages.ErrorMsg.ShowError(PipeCAD.Languages.ErrorMsg.ErrorType.ERR_NEWPIPE_COUNT, System.Windows.MessageBoxImage.Hand);
                    return;
                }

                if (PipeCAD.Languages.ErrorMsg.ShowQuestion(PipeCAD.Languages.ErrorMsg.ErrorType.ERR_NEWPIPE_REMOVE))
                {
                    // The node is removed by its name (Value), not by its display text.
                    String pipeName = (this.cbx_typeSelect.SelectedItem as ComboboxItem).Value.ToString();
                    Misc.XmlReader.Singleton.RemoveInternalPipeData(Misc.XmlReader.InternalTitle.PIPES, pipeName);
                    this.cbx_typeSelect.Items.Clear();
                    FillComboBox();
                    // After the list is rebuilt, the first entry is selected and its text is
                    // stored as the new default pipe type.
                    this.cbx_typeSelect.SelectedIndex = 0;
                    pipeName = cbx_typeSelect.SelectedValue.ToString();
                    Misc.XmlReader.Singleton.SetInternalData(Misc.XmlReader.InternalTitle.PIPE, Misc.XmlReader.InternalNode.DEFAULT, pipeName);
                }
            }
        }
        
        /// <summary>
        /// OK button
        /// </summary>
        protected override void btn_OK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Without a PipeTypeManager nothing is saved and the window just closes; with no
            // selected type the dialog stays open.
            if (Misc.PipeTypeManager.pipeTypeManager != null)
            {
                if (this.cbx_typeSelect.SelectedValue == null)
                    return;
                String pipeName = this.cbx_typeSelect.SelectedValue.ToString();
                List<String> internalNodes = Misc.XmlReader.Singleton.GetInternalNodes(Misc.XmlReader.InternalTitle.PIPES);
                for (int i = 0; i < internalNodes.Count; i++)
                {
                    String[] splits = internalNodes[i].Split(',');
                    if (splits.Count() >= 4)
                    {
                        // The selected text is matched against each node's fourth field, ignoring
                        // spaces and case; each match stores it as the PIPE default and reloads
                        // the manager's data from the XML.
                        if (splits[3].Replace(" ", "").Equals(pipeName.Replace(" ", ""), StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Save the new pipe type to the XML
                            Misc.XmlReader.Singleton.SetInternalData(Misc.XmlReader.InternalTitle.PIPE, Misc.XmlReader.InternalNode.DEFAULT, pipeName);
                            // Update the Application.
                            PipeCAD.Misc.PipeTypeManager.pipeTypeManager.FillDataFromXml();
                        }
                    }
                }
                double clipSpacing = 0;
                if (!PipeCAD.Languages.Translator.Singleton.ParseTextBox(ref clipSpacing, this.tbx_clipSpacing, PipeCAD.Languages.ErrorMsg.ErrorType.ERR_NEWPIPE_CLIPSPACING, 2))
                {
                    return;
                }
                // Spacing is accepted from 0 to 30 inclusive; outside that range an error is shown
                // and the dialog stays open.
                if (clipSpacing < 0 || clipSpacing > 30)    // Pipe clips should be placed close enough to each other to provide good support of the pipe
                {
                    Languages.ErrorMsg.ShowError(PipeCAD.Languages.ErrorMsg.ErrorType.ERR_NEWPIPE_CLIPSPACING, System.Windows.MessageBoxImage.Hand);
                    return;
                }

                //Save newly selected Clip options
                PipeCAD.Misc.PipeTypeManager.pipeTypeManager.ClipsDistance = clipSpacing;
                PipeCAD.Misc.PipeTypeManager.pipeTypeManager.ClipType = cbx_clipTypeSelect.SelectedIndex;
                // The spacing is written with two decimals and a dot, e.g. 2.5 in a culture with a
                // decimal comma gives "2,50" and is stored as "2.50"; the clip type is stored as
                // the combo index.
                PipeCAD.Misc.XmlReader.Singleton.SetInternalData(Misc.XmlReader.InternalTitle.PIPE, Misc.XmlReader.InternalNode.CLIPSPACING, clipSpacing.ToString("0.00").Replace(",", "."));
                PipeCAD.Misc.XmlReader.Singleton.SetInternalData(Misc.XmlReader.InternalTitle.PIPE, Misc.XmlReader.InternalNode.CLIPTYPE, cbx_clipTypeSelect.SelectedIndex.ToString());

            }
            this.Close();
        }
        
        /// <summary>
        /// Help button
        /// </summary>
        protected override void btn_Help_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PipeCAD.Languages.Translator.ShowHelp("/Topics_CSH/Pipe_Type.htm");
            if (e != null)
            {
                e.Handled = true;
            }
        }
        
        /// <summary>
        /// new button
        /// </summary>
        private void btn_new_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // NewPipeType is shown modally and the list is rebuilt afterwards so a newly added
            // type appears; the selection again follows the entry matching the stored default.
            NewPipeType npt = new NewPipeType();
            npt.ShowDialog();
            this.cbx_typeSelect.Items.Clear();
            FillComboBox();
        }

        private void btn_properties_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.cbx_typeSelect.SelectedValue != null)
            {
                // The dialog is opened with the displayed text and the node name of the selected
                // entry.
                NewPipeType npt = new NewPipeType(this.cbx_typeSelect.SelectedValue.ToString(), (this.cbx_typeSelect.SelectedItem as ComboboxItem).Value.ToString());
                npt.ShowDialog();
                this.cbx_typeSelect.Items.Clear();
                FillComboBox();
            }
        }

        private void cbx_typeSelect_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The type whose text reads "StandardPipe" with spaces removed and case ignored cannot
            // be removed; any other selection, or none, enables Remove.
            if (this.cbx_typeSelect.SelectedValue != null && this.cbx_typeSelect.SelectedValue.ToString().Replace(" ", "").Equals("StandardPipe", StringComparison.InvariantCultureIgnoreCase))
            {
                btn_remove.IsEnabled = false;
            }
            else
            {
                btn_remove.IsEnabled = true;
            }
        }
    }
}
