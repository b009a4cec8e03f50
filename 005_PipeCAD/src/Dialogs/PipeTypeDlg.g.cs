using System;
using System.Collections.Generic;
using System.Linq;

namespace PipeCAD.Dialogs {
    
    
    /// <summary>
    /// PipeTypeDlg
    /// </summary>
    public class PipeTypeDlg : PipeCAD.Helpers.CustomWindow, System.Windows.Markup.IComponentConnector {
        
        #line 12 "..\..\..\dialogs\pipetypedlg.xaml"
        internal System.Windows.Controls.GroupBox groupBox_PipeClip;
        
        #line default
        #line hidden
        
        
        #line 14 "..\..\..\dialogs\pipetypedlg.xaml"
        internal System.Windows.Controls.Label lbl_clipSpacing;
        
        #line default
        #line hidden
        
        
        #line 16 "..\..\..\dialogs\pipetypedlg.xaml"
        internal System.Windows.Controls.TextBox tbx_clipSpacing;
        
        #line default
        #line hidden
        
        
        #line 18 "..\..\..\dialogs\pipetypedlg.xaml"
        internal System.Windows.Controls.Label lbl_meters;
        
        #line default
        #line hidden
        
        
        #line 20 "..\..\..\dialogs\pipetypedlg.xaml"
        internal System.Windows.Controls.Label lbl_clipType;
        
        #line default
        #line hidden
        
        
        #line 21 "..\..\..\dialogs\pipetypedlg.xaml"
        internal System.Windows.Controls.ComboBox cbx_clipTypeSelect;
        
        #line default
        #line hidden
        
        
        #line 24 "..\..\..\dialogs\pipetypedlg.xaml"
        internal System.Windows.Controls.Label lbl_pipeType;
        
        #line default
        #line hidden
        
        
        #line 25 "..\..\..\dialogs\pipetypedlg.xaml"
        internal System.Windows.Controls.ComboBox cbx_typeSelect;
        
        #line default
        #line hidden
        
        
        #line 27 "..\..\..\dialogs\pipetypedlg.xaml"
        internal System.Windows.Controls.Button btn_remove;
        
        #line default
        #line hidden
        
        
        #line 28 "..\..\..\dialogs\pipetypedlg.xaml"
        internal System.Windows.Controls.Button btn_properties;
        
        #line default
        #line hidden
        
        
        #line 31 "..\..\..\dialogs\pipetypedlg.xaml"
        internal System.Windows.Controls.Button btn_Ok;
        
        #line default
        #line hidden
        
        
        #line 32 "..\..\..\dialogs\pipetypedlg.xaml"
        internal System.Windows.Controls.Button btn_cancel;
        
        #line default
        #line hidden
        
        
        #line 33 "..\..\..\dialogs\pipetypedlg.xaml"
        internal System.Windows.Controls.Button btn_help;
        
        #line default
        #line hidden
        
        
        #line 34 "..\..\..\dialogs\pipetypedlg.xaml"
        internal System.Windows.Controls.Button btn_new;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public PipeTypeDlg() {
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

            IEnumerable<Misc.XmlProductObject> productList = Misc.XmlReader.Singleton.XmlProductList.Where(
                x => x.Id == Misc.XmlReader.Singleton.GetIdFromNode(Misc.XmlReader.Node.PIPECLIP)
                );

            foreach (Misc.XmlProductObject item in productList)
            {
                this.cbx_clipTypeSelect.Items.Add(item.Description);
            }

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
            String pipeDefault = Misc.XmlReader.Singleton.GetInternalData(Misc.XmlReader.InternalTitle.PIPE, Misc.XmlReader.InternalNode.DEFAULT);
            List<String> internalNodes = Misc.XmlReader.Singleton.GetInternalNodes(Misc.XmlReader.InternalTitle.PIPES);
            List<String> names = Misc.XmlReader.Singleton.GetInternalNodeNames(Misc.XmlReader.InternalTitle.PIPES);

            for (int i = 0; i < internalNodes.Count; i++)
            {
                ComboboxItem combo = new ComboboxItem();
                String[] splits = internalNodes[i].Split(',');
                if (splits.Count() >= 4)
                {
                    combo.Text = splits[3];
                    combo.Value = names[i];
                    this.cbx_typeSelect.Items.Add(combo);

                    if (splits[3].Replace(" ", "").Equals(pipeDefault.Replace(" ", ""), StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.cbx_typeSelect.SelectedIndex = i;
                    }
                }
            }
        }
        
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

                if (this.cbx_typeSelect.Items.Count <= 1)
                {
                    Languages.ErrorMsg.ShowError(PipeCAD.Languages.ErrorMsg.ErrorType.ERR_NEWPIPE_COUNT, System.Windows.MessageBoxImage.Hand);
                    return;
                }

                if (PipeCAD.Languages.ErrorMsg.ShowQuestion(PipeCAD.Languages.ErrorMsg.ErrorType.ERR_NEWPIPE_REMOVE))
                {
                    String pipeName = (this.cbx_typeSelect.SelectedItem as ComboboxItem).Value.ToString();
                    Misc.XmlReader.Singleton.RemoveInternalPipeData(Misc.XmlReader.InternalTitle.PIPES, pipeName);
                    this.cbx_typeSelect.Items.Clear();
                    FillComboBox();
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
                        this.cbx_typeSelect.Items.Add(splits[3]);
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
                if (clipSpacing < 0 || clipSpacing > 30)    // Pipe clips should be placed close enough to each other to provide good support of the pipe
                {
                    Languages.ErrorMsg.ShowError(PipeCAD.Languages.ErrorMsg.ErrorType.ERR_NEWPIPE_CLIPSPACING, System.Windows.MessageBoxImage.Hand);
                    return;
                }

                //Save newly selected Clip options
                PipeCAD.Misc.PipeTypeManager.pipeTypeManager.ClipsDistance = clipSpacing;
                PipeCAD.Misc.PipeTypeManager.pipeTypeManager.ClipType = cbx_clipTypeSelect.SelectedIndex;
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
            NewPipeType npt = new NewPipeType();
            npt.ShowDialog();
            this.cbx_typeSelect.Items.Clear();
            FillComboBox();
        }

        private void btn_properties_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.cbx_typeSelect.SelectedValue != null)
            {
                NewPipeType npt = new NewPipeType(this.cbx_typeSelect.SelectedValue.ToString(), (this.cbx_typeSelect.SelectedItem as ComboboxItem).Value.ToString());
                npt.ShowDialog();
                this.cbx_typeSelect.Items.Clear();
                FillComboBox();
            }
        }

        private void cbx_typeSelect_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (this.cbx_typeSelect.SelectedValue != null && this.cbx_typeSelect.SelectedValue.ToString().Replace(" ", "").Equals("StandardPipe", StringComparison.InvariantCultureIgnoreCase))
            {
                btn_remove.IsEnabled = false;
            }
            else
            {
                btn_remove.IsEnabled = true;
            }
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/PipeCAD;component/dialogs/pipetypedlg.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\dialogs\pipetypedlg.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.groupBox_PipeClip = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 2:
            this.lbl_clipSpacing = ((System.Windows.Controls.Label)(target));
            return;
            case 3:
            this.tbx_clipSpacing = ((System.Windows.Controls.TextBox)(target));
            
            #line 16 "..\..\..\dialogs\pipetypedlg.xaml"
            this.tbx_clipSpacing.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.ValidateDigitKeypress);
            
            #line default
            #line hidden
            return;
            case 4:
            this.lbl_meters = ((System.Windows.Controls.Label)(target));
            return;
            case 5:
            this.lbl_clipType = ((System.Windows.Controls.Label)(target));
            return;
            case 6:
            this.cbx_clipTypeSelect = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 7:
            this.lbl_pipeType = ((System.Windows.Controls.Label)(target));
            return;
            case 8:
            this.cbx_typeSelect = ((System.Windows.Controls.ComboBox)(target));
            
            #line 25 "..\..\..\dialogs\pipetypedlg.xaml"
            this.cbx_typeSelect.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.cbx_typeSelect_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 9:
            this.btn_remove = ((System.Windows.Controls.Button)(target));
            
            #line 27 "..\..\..\dialogs\pipetypedlg.xaml"
            this.btn_remove.Click += new System.Windows.RoutedEventHandler(this.btn_remove_Click);
            
            #line default
            #line hidden
            return;
            case 10:
            this.btn_properties = ((System.Windows.Controls.Button)(target));
            
            #line 28 "..\..\..\dialogs\pipetypedlg.xaml"
            this.btn_properties.Click += new System.Windows.RoutedEventHandler(this.btn_properties_Click);
            
            #line default
            #line hidden
            return;
            case 11:
            this.btn_Ok = ((System.Windows.Controls.Button)(target));
            
            #line 31 "..\..\..\dialogs\pipetypedlg.xaml"
            this.btn_Ok.Click += new System.Windows.RoutedEventHandler(this.btn_OK_Click);
            
            #line default
            #line hidden
            return;
            case 12:
            this.btn_cancel = ((System.Windows.Controls.Button)(target));
            
            #line 32 "..\..\..\dialogs\pipetypedlg.xaml"
            this.btn_cancel.Click += new System.Windows.RoutedEventHandler(this.btn_Cancel_Click);
            
            #line default
            #line hidden
            return;
            case 13:
            this.btn_help = ((System.Windows.Controls.Button)(target));
            
            #line 33 "..\..\..\dialogs\pipetypedlg.xaml"
            this.btn_help.Click += new System.Windows.RoutedEventHandler(this.btn_Help_Click);
            
            #line default
            #line hidden
            return;
            case 14:
            this.btn_new = ((System.Windows.Controls.Button)(target));
            
            #line 34 "..\..\..\dialogs\pipetypedlg.xaml"
            this.btn_new.Click += new System.Windows.RoutedEventHandler(this.btn_new_Click);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}
