/*
 * Provides a WPF dialog that creates or edits a pipe type, stored as a comma-separated record
 * under the PIPES internal nodes of XmlReader.Singleton. The parameterless constructor fills the
 * material list and prepares an empty form. The two-string constructor chains to it, looks up the
 * record by name, loads its fields and switches to edit mode. On OK the input is checked field by
 * field, copied onto PipeTypeManager.pipeTypeManager and written back under the original node or a
 * new "pipe_N" node. The static _pipeType and _pipeSelectedName fields carry the loaded node and
 * name from construction to the OK handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using PipeCAD.Languages;
using PipeCAD.Helpers;
using PipeCAD.Misc;

namespace PipeCAD.Dialogs
{
    /// <summary>
    /// Interaction logic for NewPipeType.xaml
    /// </summary>
    public partial class NewPipeType : CustomWindow
    {
        /// <summary>
        /// Assigned only when the edit constructor finds a match, and read only when _pipeEdit is
        /// true. Being static, its value outlives the dialog instance.
        /// </summary>
        private static string _pipeType = string.Empty; // Node name of the edited pipe type
        /// <summary>
        /// The OK handler compares against this so that keeping the loaded name is not reported as
        /// a duplicate.
        /// </summary>
        private static string _pipeSelectedName = string.Empty; // Name of selected pipe type
        /// <summary>
        /// Stays false unless the edit constructor finds a matching record, so an unknown name
        /// falls back to creating a new node.
        /// </summary>
        private bool _pipeEdit; // 'New pipe' dialog or 'Edit pipe data' dialog

        public NewPipeType()
        {
            InitializeComponent();
            tbx_name.MaxLength = 32;
            // Must run before the edit constructor body, which selects a material by index in this
            // list.
            FillComboBox();

            // Because the field is static, this clears a name left over from an earlier edit.
            // Otherwise a new pipe reusing that name would skip the duplicate check.
            _pipeSelectedName = string.Empty;
            btn_Ok.Focus();
        }

        /// <summary>
        /// Each caption comes from Translator, with the second argument as the fallback text.
        /// </summary>
        protected override void UpdateStrings()
        {
            Title                       = Translator.GetString("NEWPIPE_TITLE", "New pipe type");
            lbl_name.Content            = Translator.GetString("NEWPIPE_NAME", "Name");
            lbl_material.Content        = Translator.GetString("NEWPIPE_MATERIAL", "Material");
            lbl_insideDiameter.Content  = Translator.GetString("NEWPIPE_INSIDE", "Inside diameter");
            lbl_outsideDiameter.Content = Translator.GetString("NEWPIPE_OUTSIDE", "Outside diameter");
            lbl_length.Content          = Translator.GetString("NEWPIPE_LENGTH", "Standard length");
            lbl_mms1.Content            = Translator.GetString("COMMON_MM", "mm");
            lbl_mms2.Content            = Translator.GetString("COMMON_MM", "mm");
            lbl_meters.Content          = Translator.GetString("COMMON_METRES", "m");
            lbl_partNumber.Content      = Translator.GetString("BOM_PARTNUMBER", "Part number");

            btn_Ok.Content              = Translator.GetString("COMMON_OK", "OK");
            btn_cancel.Content          = Translator.GetString("COMMON_CANCEL", "Cancel");
            btn_help.Content            = Translator.GetString("COMMON_HELP", "Help");
        }

        /// <summary>
        /// The position of each material here is the integer stored in the record's fifth field and
        /// restored through SelectedIndex, so the order must match saved data.
        /// </summary>
        private void FillComboBox()
        {
            cbx_material.Items.Add(Translator.GetString("PIPETYPE_ABS", "ABS"));
            cbx_material.Items.Add(Translator.GetString("PIPETYPE_CPVC", "CPVC"));
            cbx_material.Items.Add(Translator.GetString("PIPETYPE_STAINLESS", "Stainless steel"));
            cbx_material.Items.Add(Translator.GetString("PIPETYPE_COPPER", "Copper"));

            cbx_material.SelectedIndex = 0;
        }

        /// <summary>
        /// Loads an existing record into the form. If no record matches, the form keeps the empty
        /// new-pipe state and _pipeEdit stays false.
        /// </summary>
        public NewPipeType(string pipeTypeName, string pipeTypeNode) : this()
        {
            try
            {
                double insideDiameter, outsideDiameter, pipeLength;
                List<string> pipes = XmlReader.Singleton.GetInternalNodes(XmlReader.InternalTitle.PIPES);
                for (int i = 0; i < pipes.Count; i++)
                {
                    // Record fields, in the order the OK handler writes them: inside diameter,
                    // outside diameter, standard length, name, material index and an optional part
                    // number.
                    string[] comma = pipes[i].Split(',');
                    // Needs at least five fields and matches the name with spaces removed and case
                    // ignored, so "Pex 16" matches "pex16".
                    if (comma.Count() >= 5 && comma[3].Replace(" ", string.Empty).Equals(pipeTypeName.Replace(" ", string.Empty), StringComparison.InvariantCultureIgnoreCase))
                    {
                        insideDiameter = Translator.Singleton.DoubleParse(comma[0]);
                        outsideDiameter = Translator.Singleton.DoubleParse(comma[1]);
                        pipeLength = Translator.Singleton.DoubleParse(comma[2]);

                        // A stored value that fails the manager's range check is not shown. A
                        // fixed default is shown instead, as a fraction in US language mode and as
                        // a two-decimal number otherwise.
                        if (PipeTypeManager.pipeTypeManager.CheckInsideDiameter(insideDiameter) == ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            if (Translator.Singleton.IsUSLanguage)
                            {
                                tbx_insideDiameter.Text = Translator.Singleton.DoubleToFraction(insideDiameter);
                            }
                            else
                            {
                                tbx_insideDiameter.Text = insideDiameter.ToString("0.00");
                            }
                        }
                        else
                        {
                            if (Translator.Singleton.IsUSLanguage)
                            {
                                tbx_insideDiameter.Text = Translator.Singleton.DoubleToFraction(0.625);
                            }
                            else
                            {
                                tbx_insideDiameter.Text = 16.ToString("0.00");
                            }
                        }
                        if (PipeTypeManager.pipeTypeManager.CheckOutsideDiameter(outsideDiameter) == ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            if (Translator.Singleton.IsUSLanguage)
                            {
                                tbx_outsideDiameter.Text = Translator.Singleton.DoubleToFraction(outsideDiameter);
                            }
                            else
                            {
                                tbx_outsideDiameter.Text = outsideDiameter.ToString("0.00");
                            }
                        }
                        else
                        {
                            if (Translator.Singleton.IsUSLanguage)
                            {
                                tbx_outsideDiameter.Text = Translator.Singleton.DoubleToFraction(1.298);
                            }
                            else
                            {
                                tbx_outsideDiameter.Text = 32.ToString("0.00");
                            }
                        }
                        // Unlike the diameters, a valid length is always shown as a decimal with
                        // two places, even in US language mode.
                        if (PipeTypeManager.pipeTypeManager.CheckPipeLength(pipeLength) == ErrorMsg.ErrorType.ERR_NOERROR)
                        {
                            tbx_length.Text = pipeLength.ToString("0.00");
                        }
                        else
                        {
                            if (Translator.Singleton.IsUSLanguage)
                            {
                                tbx_length.Text = 3.28.ToString("0.00");
                            }
                            else
                            {
                                tbx_length.Text = 1.ToString("0.00");
                            }
                        }

                        tbx_name.Text = comma[3];
                        // If this field is not an integer, int.Parse throws and the outer catch
                        // swallows it. The form is then left partly filled and _pipeEdit stays
                        // false.
                        cbx_material.SelectedIndex = int.Parse(comma[4].ToString());

                        // A five-field record has no part number, so the index throws and the
                        // field is left blank.
                        try { tbx_partNumber.Text = comma[5]; }
                        catch { tbx_partNumber.Text = string.Empty; }

                        _pipeType = pipeTypeNode;
                        _pipeSelectedName = pipeTypeName;
                        _pipeEdit = true;
                        // Stops at the first matching record. Later records with the same
                        // normalized name are ignored.
                        return;
                    }
                }
                // Reached only when no record matched.
                btn_Ok.Focus();
            }
            catch { }
        }

        /// <summary>
        /// Checks run in order: name, part number, duplicate name, inside diameter, outside
        /// diameter, their relation, then length. Any failure returns and leaves the dialog open
        /// with the data unsaved.
        /// </summary>
        protected override void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // When the manager is null, nothing is saved and the dialog still closes.
                if (PipeTypeManager.pipeTypeManager != null)
                {
                    double insideDiameter = 0, outsideDiameter = 0, pipeLength = 0;
                    string pipeData = "pipe_";

                    if (String.IsNullOrWhiteSpace(tbx_name.Text))
                    {
                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_NEWPIPE_NAME, MessageBoxImage.Hand);
                        return;
                    }
                    // A comma would split the name across fields when the record is read back, so
                    // it is rejected along with these other characters.
                    if (tbx_name.Text.Contains("<") || tbx_name.Text.Contains(">") || tbx_name.Text.Contains("@") || tbx_name.Text.Contains(","))
                    {
                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_NEWPIPE_NAME, MessageBoxImage.Hand);
                        return;
                    }
                    // A comma here is refused without a message; the text is selected so the user
                    // can change it.
                    if (tbx_partNumber.Text.Contains(","))
                    {
                        tbx_partNumber.Focus();
                        tbx_partNumber.SelectAll();
                        return;
                    }

                    List<string> pipes = XmlReader.Singleton.GetInternalNodes(XmlReader.InternalTitle.PIPES);
                    for (int i = 0; i < pipes.Count; i++)
                    {
                        string[] comma = pipes[i].Split(',');
                        // The whole check is skipped when the typed name equals the loaded name,
                        // ignoring spaces and case. Otherwise any record with that normalized name
                        // blocks the save. In a new-pipe dialog _pipeSelectedName is empty, so
                        // every record is checked.
                        if (comma.Count() >= 4 && !_pipeSelectedName.Replace(" ", string.Empty).Equals(tbx_name.Text.Replace(" ", string.Empty), StringComparison.InvariantCultureIgnoreCase)
                            && comma[3].Replace(" ", string.Empty).Equals(tbx_name.Text.Replace(" ", string.Empty), StringComparison.InvariantCultureIgnoreCase))
                        {
                            ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_NEWPIPE_NAME, MessageBoxImage.Hand);
                            return;
                        }
                    }
                    if (!Translator.Singleton.ParseTextBox(ref insideDiameter, tbx_insideDiameter, ErrorMsg.ErrorType.ERR_NEWPIPE_INTERNAL, 3))
                    {
                        return;
                    }
                    ErrorMsg.ErrorType ret = PipeTypeManager.pipeTypeManager.CheckInsideDiameter(insideDiameter);
                    if (ret != ErrorMsg.ErrorType.ERR_NOERROR)
                    {
                        ErrorMsg.ShowError(ret, MessageBoxImage.Hand);
                        return;
                    }
                    if (!Translator.Singleton.ParseTextBox(ref outsideDiameter, tbx_outsideDiameter, ErrorMsg.ErrorType.ERR_NEWPIPE_OUTSIDEDIAMETER, 3))
                    {
                        return;
                    }
                    ret = PipeTypeManager.pipeTypeManager.CheckOutsideDiameter(outsideDiameter);
                    if (ret != ErrorMsg.ErrorType.ERR_NOERROR)
                    {
                        ErrorMsg.ShowError(ret, MessageBoxImage.Hand);
                        return;
                    }
                    // Equal diameters pass. Only an inside diameter larger than the outside one is
                    // rejected, and it is reported with the inside-diameter error.
                    if (insideDiameter > outsideDiameter)
                    {
                        ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_NEWPIPE_INTERNAL, MessageBoxImage.Hand);
                        return;
                    }
                    if (!Translator.Singleton.ParseTextBox(ref pipeLength, tbx_length, ErrorMsg.ErrorType.ERR_NEWPIPE_LENGTH, 2))
                    {
                        return;
                    }
                    ret = PipeTypeManager.pipeTypeManager.CheckPipeLength(pipeLength);
                    if (ret != ErrorMsg.ErrorType.ERR_NOERROR)
                    {
                        ErrorMsg.ShowError(ret, MessageBoxImage.Hand);
                        return;
                    }
                    // The manager receives the values before the XML write, so it holds them even
                    // if the write below throws.
                    PipeTypeManager.pipeTypeManager.Name = tbx_name.Text;
                    PipeTypeManager.pipeTypeManager.InsideDiameter = insideDiameter;
                    PipeTypeManager.pipeTypeManager.OutsideDiameter = outsideDiameter;
                    PipeTypeManager.pipeTypeManager.Length = pipeLength;
                    PipeTypeManager.pipeTypeManager.Material = cbx_material.SelectedIndex;
                    PipeTypeManager.pipeTypeManager.PartNumber = tbx_partNumber.Text;

                    // Finds the highest number among node names such as "pipe_3" and "pipe_8" to
                    // build the next name. With those two, max becomes 8 and the new node is
                    // "pipe_9". Suffixes that are not numbers are skipped by TryParse.
                    int max = 0;
                    List<string> nodeList = XmlReader.Singleton.GetInternalNodeNames(XmlReader.InternalTitle.PIPES);
                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        string[] nameParts = nodeList[i].Split(new char[] { '_' });
                        int nodeNumber;
                        if (int.TryParse(nameParts[1], out nodeNumber) && nodeNumber > max) // nameParts.Length should be 2; nameParts[0]= "pipe", nameParts[1]= int (ex. "8" in pipe_8)
                        {
                            max = nodeNumber;
                        }

                    }
                    // Built in both modes but used only when creating a new pipe.
                    pipeData += (max + 1);
                    // ToString follows the current culture, which may use a comma as the decimal
                    // separator. That comma is replaced with a dot because commas separate fields:
                    // 16,5 becomes "16.5".
                    string newPipe = insideDiameter.ToString().Replace(",", ".") + "," +
                                     outsideDiameter.ToString().Replace(",", ".") + "," +
                                     pipeLength.ToString().Replace(",", ".") + "," +
                                     tbx_name.Text + "," +
                                     cbx_material.SelectedIndex + "," +
                                     tbx_partNumber.Text;

                    // Editing overwrites the record under its original node name, so renaming does
                    // not create a second entry.
                    if (_pipeEdit)
                    {
                        XmlReader.Singleton.SetInternalPipeData(XmlReader.InternalTitle.PIPES, _pipeType, newPipe);
                    }
                    else
                    {
                        XmlReader.Singleton.SetInternalPipeData(XmlReader.InternalTitle.PIPES, pipeData, newPipe);
                    }
                    // The saved pipe's name also becomes the PIPE default.
                    XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.PIPE, XmlReader.InternalNode.DEFAULT, tbx_name.Text);
                }
                Close();
            }
            catch { }
        }

        /// <summary>
        /// Opens the help topic for this dialog. The event is marked handled only when an argument
        /// was passed.
        /// </summary>
        protected override void btn_Help_Click(object sender, RoutedEventArgs e)
        {
            Translator.ShowHelp("/Topics_CSH/New_Pipe_Type.htm");
            if (e != null) { e.Handled = true; }
        }
    }
}
