namespace PipeCAD.ControlForms {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    
    
    /// <summary>
    /// FastSetup
    /// </summary>
    public partial class FastSetup : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Grid Step1;
        internal System.Windows.Controls.Label lbl_FastSetupStep1;
        internal System.Windows.Controls.TextBlock tbk_FastSetupStep1;
        internal System.Windows.Controls.Grid Step2;
        internal System.Windows.Controls.Label lbl_sumLocation;
        internal System.Windows.Controls.TextBox tbx_sumLocation;
        internal System.Windows.Controls.Label lbl_sumDesigner;
        internal System.Windows.Controls.TextBox tbx_sumDesigner;
        internal System.Windows.Controls.Label lbl_sumInstaller;
        internal System.Windows.Controls.TextBox tbx_sumInstaller;
        internal System.Windows.Controls.Grid Step3;
        internal System.Windows.Controls.Image step3Image;
        internal System.Windows.Controls.Label lbl_FastSetupStep3;
        internal System.Windows.Controls.TextBlock tbk_FastSetupStep3;
        internal System.Windows.Controls.TextBox tbx_outlineLength;
        internal System.Windows.Controls.Label lbl_outlineLength;
        internal System.Windows.Controls.TextBox tbx_outlineWidth;
        internal System.Windows.Controls.Label lbl_outlineWidth;
        internal System.Windows.Controls.TextBox tbx_outlineHeight;
        internal System.Windows.Controls.Label lbl_outlineHeight;
        internal System.Windows.Controls.Grid Step4;
        internal System.Windows.Controls.Image step4Image;
        internal System.Windows.Controls.Label lbl_FastSetupStep4_1;
        internal System.Windows.Controls.TextBlock tbk_FastSetupStep4_1;
        internal System.Windows.Controls.TextBox tbx_detectorHeight;
        internal System.Windows.Controls.Label lbl_FastSetupStep4_2;
        internal System.Windows.Controls.TextBlock tbk_FastSetupStep4_2;
        internal System.Windows.Controls.Grid Step5;
        internal System.Windows.Controls.Image step5Image;
        internal System.Windows.Controls.Label lbl_FastSetupStep5;
        internal System.Windows.Controls.TextBlock tbk_FastSetupStep5;
        internal System.Windows.Controls.Grid Step6;
        internal System.Windows.Controls.Image step6Image;
        internal System.Windows.Controls.Label lbl_FastSetupStep6;
        internal System.Windows.Controls.TextBlock tbk_FastSetupStep6_1;
        internal System.Windows.Controls.ComboBox cbx_TypeSelect;
        internal System.Windows.Controls.ComboBox cbx_SubTypeSelect;
        internal System.Windows.Controls.Label lbl_FastSetupStep6_2;
        internal System.Windows.Controls.TextBlock tbk_FastSetupStep6_2;
        internal System.Windows.Controls.Grid Step7;
        internal System.Windows.Controls.Image step7Image;
        internal System.Windows.Controls.Label lbl_FastSetupStep7_1;
        internal System.Windows.Controls.TextBlock tbk_FastSetupStep7_1;
        internal System.Windows.Controls.RadioButton rbn_ReturnType;
        internal System.Windows.Controls.Label lbl_FastSetupStep7_4;
        internal System.Windows.Controls.TextBlock tbk_FastSetupStep7_4;
        internal System.Windows.Controls.RadioButton rbn_OpenType;
        internal System.Windows.Controls.Label lbl_FastSetupStep7_5;
        internal System.Windows.Controls.TextBlock tbk_FastSetupStep7_5;
        internal System.Windows.Controls.Grid Step8;
        internal System.Windows.Controls.Label lbl_FastSetupStep8_1;
        internal System.Windows.Controls.TextBlock tbk_FastSetupStep8_1;
        internal System.Windows.Controls.TextBox tbx_pointRadius;
        internal System.Windows.Controls.Label lbl_FastSetupStep8_2;
        internal System.Windows.Controls.TextBlock tbk_FastSetupStep8_2;
        internal System.Windows.Controls.Grid Step9;
        internal System.Windows.Controls.Image step9Image;
        internal System.Windows.Controls.Label lbl_FastSetupStep9;
        internal System.Windows.Controls.TextBlock tbk_FastSetupStep9;
        internal System.Windows.Controls.Grid Step10;
        internal System.Windows.Controls.Label lbl_FastSetupStep10;
        internal System.Windows.Controls.TextBlock tbk_FastSetupStep10;
        internal System.Windows.Controls.Grid Step11;
        internal System.Windows.Controls.Label lbl_FastSetupStep11;
        internal System.Windows.Controls.TextBlock tbk_FastSetupStep11;
        internal System.Windows.Controls.Grid Step12;
        internal System.Windows.Controls.Label lbl_FastSetupStep12;
        internal System.Windows.Controls.TextBlock tbk_FastSetupStep12;
        internal System.Windows.Controls.Button btn_Back;
        internal System.Windows.Controls.Button btn_Next;
        internal System.Windows.Controls.Button btn_Cancel;
        internal System.Windows.Controls.Button btn_SetDetector;
        internal System.Windows.Controls.Button btn_DrawPipes;
        internal System.Windows.Controls.Button btn_SetEndcap;
        internal System.Windows.Controls.Button btn_SetHoles;
        internal System.Windows.Controls.Button btn_Calculate;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/PipeCAD;component/controlforms/fastsetup.xaml", System.UriKind.Relative);
            
        #line 1 "..\..\..\ControlForms\FastSetup.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
        #line default
        #line hidden
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            
            #line 9 "..\..\..\ControlForms\FastSetup.xaml"
                ((PipeCAD.ControlForms.FastSetup)(target)).Activated += new System.EventHandler(this.Window_Activated);
                
            #line default
            #line hidden
            
            #line 16 "..\..\..\ControlForms\FastSetup.xaml"
                ((PipeCAD.ControlForms.FastSetup)(target)).Loaded += new System.Windows.RoutedEventHandler(this.OnLoad);
                
            #line default
            #line hidden
            
            #line 18 "..\..\..\ControlForms\FastSetup.xaml"
                ((PipeCAD.ControlForms.FastSetup)(target)).Closed += new System.EventHandler(this.Window_Closed);
                
            #line default
            #line hidden
            
            #line 19 "..\..\..\ControlForms\FastSetup.xaml"
                ((PipeCAD.ControlForms.FastSetup)(target)).PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.Window_PreviewKeyDown);
                
            #line default
            #line hidden
                return;
            case 2:
            
            #line 68 "..\..\..\ControlForms\FastSetup.xaml"
                this.Step1 = ((System.Windows.Controls.Grid)(target));
                
            #line default
            #line hidden
                return;
            case 3:
            
            #line 69 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_FastSetupStep1 = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 4:
            
            #line 70 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbk_FastSetupStep1 = ((System.Windows.Controls.TextBlock)(target));
                
            #line default
            #line hidden
                return;
            case 5:
            
            #line 84 "..\..\..\ControlForms\FastSetup.xaml"
                this.Step2 = ((System.Windows.Controls.Grid)(target));
                
            #line default
            #line hidden
                return;
            case 6:
            
            #line 85 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_sumLocation = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 7:
            
            #line 86 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbx_sumLocation = ((System.Windows.Controls.TextBox)(target));
                
            #line default
            #line hidden
                return;
            case 8:
            
            #line 87 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_sumDesigner = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 9:
            
            #line 88 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbx_sumDesigner = ((System.Windows.Controls.TextBox)(target));
                
            #line default
            #line hidden
                return;
            case 10:
            
            #line 89 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_sumInstaller = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 11:
            
            #line 90 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbx_sumInstaller = ((System.Windows.Controls.TextBox)(target));
                
            #line default
            #line hidden
                return;
            case 12:
            
            #line 91 "..\..\..\ControlForms\FastSetup.xaml"
                this.Step3 = ((System.Windows.Controls.Grid)(target));
                
            #line default
            #line hidden
                return;
            case 13:
            
            #line 92 "..\..\..\ControlForms\FastSetup.xaml"
                this.step3Image = ((System.Windows.Controls.Image)(target));
                
            #line default
            #line hidden
                return;
            case 14:
            
            #line 93 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_FastSetupStep3 = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 15:
            
            #line 94 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbk_FastSetupStep3 = ((System.Windows.Controls.TextBlock)(target));
                
            #line default
            #line hidden
                return;
            case 16:
            
            #line 95 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbx_outlineLength = ((System.Windows.Controls.TextBox)(target));
                
            #line default
            #line hidden
                
            #line 95 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbx_outlineLength.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.TextInput);
                
            #line default
            #line hidden
                return;
            case 17:
            
            #line 96 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_outlineLength = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 18:
            
            #line 97 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbx_outlineWidth = ((System.Windows.Controls.TextBox)(target));
                
            #line default
            #line hidden
                
            #line 97 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbx_outlineWidth.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.TextInput);
                
            #line default
            #line hidden
                return;
            case 19:
            
            #line 98 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_outlineWidth = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 20:
            
            #line 99 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbx_outlineHeight = ((System.Windows.Controls.TextBox)(target));
                
            #line default
            #line hidden
                
            #line 99 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbx_outlineHeight.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.TextInput);
                
            #line default
            #line hidden
                return;
            case 21:
            
            #line 100 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_outlineHeight = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 22:
            
            #line 101 "..\..\..\ControlForms\FastSetup.xaml"
                this.Step4 = ((System.Windows.Controls.Grid)(target));
                
            #line default
            #line hidden
                return;
            case 23:
            
            #line 102 "..\..\..\ControlForms\FastSetup.xaml"
                this.step4Image = ((System.Windows.Controls.Image)(target));
                
            #line default
            #line hidden
                return;
            case 24:
            
            #line 103 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_FastSetupStep4_1 = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 25:
            
            #line 104 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbk_FastSetupStep4_1 = ((System.Windows.Controls.TextBlock)(target));
                
            #line default
            #line hidden
                return;
            case 26:
            
            #line 105 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbx_detectorHeight = ((System.Windows.Controls.TextBox)(target));
                
            #line default
            #line hidden
                
            #line 105 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbx_detectorHeight.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.PreviewTextInput);
                
            #line default
            #line hidden
                return;
            case 27:
            
            #line 106 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_FastSetupStep4_2 = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 28:
            
            #line 107 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbk_FastSetupStep4_2 = ((System.Windows.Controls.TextBlock)(target));
                
            #line default
            #line hidden
                return;
            case 29:
            
            #line 108 "..\..\..\ControlForms\FastSetup.xaml"
                this.Step5 = ((System.Windows.Controls.Grid)(target));
                
            #line default
            #line hidden
                return;
            case 30:
            
            #line 109 "..\..\..\ControlForms\FastSetup.xaml"
                this.step5Image = ((System.Windows.Controls.Image)(target));
                
            #line default
            #line hidden
                return;
            case 31:
            
            #line 110 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_FastSetupStep5 = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 32:
            
            #line 111 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbk_FastSetupStep5 = ((System.Windows.Controls.TextBlock)(target));
                
            #line default
            #line hidden
                return;
            case 33:
            
            #line 112 "..\..\..\ControlForms\FastSetup.xaml"
                this.Step6 = ((System.Windows.Controls.Grid)(target));
                
            #line default
            #line hidden
                return;
            case 34:
            
            #line 113 "..\..\..\ControlForms\FastSetup.xaml"
                this.step6Image = ((System.Windows.Controls.Image)(target));
                
            #line default
            #line hidden
                return;
            case 35:
            
            #line 114 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_FastSetupStep6 = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 36:
            
            #line 115 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbk_FastSetupStep6_1 = ((System.Windows.Controls.TextBlock)(target));
                
            #line default
            #line hidden
                return;
            case 37:
            
            #line 116 "..\..\..\ControlForms\FastSetup.xaml"
                this.cbx_TypeSelect = ((System.Windows.Controls.ComboBox)(target));
                
            #line default
            #line hidden
                
            #line 116 "..\..\..\ControlForms\FastSetup.xaml"
                this.cbx_TypeSelect.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.cbx_TypeSelect_SelectionChanged);
                
            #line default
            #line hidden
                return;
            case 38:
            
            #line 129 "..\..\..\ControlForms\FastSetup.xaml"
                this.cbx_SubTypeSelect = ((System.Windows.Controls.ComboBox)(target));
                
            #line default
            #line hidden
                return;
            case 39:
            
            #line 131 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_FastSetupStep6_2 = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 40:
            
            #line 132 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbk_FastSetupStep6_2 = ((System.Windows.Controls.TextBlock)(target));
                
            #line default
            #line hidden
                return;
            case 41:
            
            #line 150 "..\..\..\ControlForms\FastSetup.xaml"
                this.Step7 = ((System.Windows.Controls.Grid)(target));
                
            #line default
            #line hidden
                return;
            case 42:
            
            #line 151 "..\..\..\ControlForms\FastSetup.xaml"
                this.step7Image = ((System.Windows.Controls.Image)(target));
                
            #line default
            #line hidden
                return;
            case 43:
            
            #line 152 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_FastSetupStep7_1 = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 44:
            
            #line 153 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbk_FastSetupStep7_1 = ((System.Windows.Controls.TextBlock)(target));
                
            #line default
            #line hidden
                return;
            case 45:
            
            #line 155 "..\..\..\ControlForms\FastSetup.xaml"
                this.rbn_ReturnType = ((System.Windows.Controls.RadioButton)(target));
                
            #line default
            #line hidden
                return;
            case 46:
            
            #line 159 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_FastSetupStep7_4 = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 47:
            
            #line 160 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbk_FastSetupStep7_4 = ((System.Windows.Controls.TextBlock)(target));
                
            #line default
            #line hidden
                return;
            case 48:
            
            #line 162 "..\..\..\ControlForms\FastSetup.xaml"
                this.rbn_OpenType = ((System.Windows.Controls.RadioButton)(target));
                
            #line default
            #line hidden
                return;
            case 49:
            
            #line 166 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_FastSetupStep7_5 = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 50:
            
            #line 167 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbk_FastSetupStep7_5 = ((System.Windows.Controls.TextBlock)(target));
                
            #line default
            #line hidden
                return;
            case 51:
            
            #line 182 "..\..\..\ControlForms\FastSetup.xaml"
                this.Step8 = ((System.Windows.Controls.Grid)(target));
                
            #line default
            #line hidden
                return;
            case 52:
            
            #line 183 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_FastSetupStep8_1 = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 53:
            
            #line 184 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbk_FastSetupStep8_1 = ((System.Windows.Controls.TextBlock)(target));
                
            #line default
            #line hidden
                return;
            case 54:
            
            #line 185 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbx_pointRadius = ((System.Windows.Controls.TextBox)(target));
                
            #line default
            #line hidden
                
            #line 185 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbx_pointRadius.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.TextInput);
                
            #line default
            #line hidden
                return;
            case 55:
            
            #line 186 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_FastSetupStep8_2 = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 56:
            
            #line 187 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbk_FastSetupStep8_2 = ((System.Windows.Controls.TextBlock)(target));
                
            #line default
            #line hidden
                return;
            case 57:
            
            #line 192 "..\..\..\ControlForms\FastSetup.xaml"
                this.Step9 = ((System.Windows.Controls.Grid)(target));
                
            #line default
            #line hidden
                return;
            case 58:
            
            #line 193 "..\..\..\ControlForms\FastSetup.xaml"
                this.step9Image = ((System.Windows.Controls.Image)(target));
                
            #line default
            #line hidden
                return;
            case 59:
            
            #line 194 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_FastSetupStep9 = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 60:
            
            #line 195 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbk_FastSetupStep9 = ((System.Windows.Controls.TextBlock)(target));
                
            #line default
            #line hidden
                return;
            case 61:
            
            #line 198 "..\..\..\ControlForms\FastSetup.xaml"
                this.Step10 = ((System.Windows.Controls.Grid)(target));
                
            #line default
            #line hidden
                return;
            case 62:
            
            #line 199 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_FastSetupStep10 = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 63:
            
            #line 200 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbk_FastSetupStep10 = ((System.Windows.Controls.TextBlock)(target));
                
            #line default
            #line hidden
                return;
            case 64:
            
            #line 203 "..\..\..\ControlForms\FastSetup.xaml"
                this.Step11 = ((System.Windows.Controls.Grid)(target));
                
            #line default
            #line hidden
                return;
            case 65:
            
            #line 204 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_FastSetupStep11 = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 66:
            
            #line 205 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbk_FastSetupStep11 = ((System.Windows.Controls.TextBlock)(target));
                
            #line default
            #line hidden
                return;
            case 67:
            
            #line 208 "..\..\..\ControlForms\FastSetup.xaml"
                this.Step12 = ((System.Windows.Controls.Grid)(target));
                
            #line default
            #line hidden
                return;
            case 68:
            
            #line 209 "..\..\..\ControlForms\FastSetup.xaml"
                this.lbl_FastSetupStep12 = ((System.Windows.Controls.Label)(target));
                
            #line default
            #line hidden
                return;
            case 69:
            
            #line 210 "..\..\..\ControlForms\FastSetup.xaml"
                this.tbk_FastSetupStep12 = ((System.Windows.Controls.TextBlock)(target));
                
            #line default
            #line hidden
                return;
            case 70:
            
            #line 213 "..\..\..\ControlForms\FastSetup.xaml"
                this.btn_Back = ((System.Windows.Controls.Button)(target));
                
            #line default
            #line hidden
                
            #line 213 "..\..\..\ControlForms\FastSetup.xaml"
                this.btn_Back.Click += new System.Windows.RoutedEventHandler(this.btn_Back_Click);
                
            #line default
            #line hidden
                return;
            case 71:
            
            #line 214 "..\..\..\ControlForms\FastSetup.xaml"
                this.btn_Next = ((System.Windows.Controls.Button)(target));
                
            #line default
            #line hidden
                
            #line 214 "..\..\..\ControlForms\FastSetup.xaml"
                this.btn_Next.Click += new System.Windows.RoutedEventHandler(this.btn_Next_Click);
                
            #line default
            #line hidden
                return;
            case 72:
            
            #line 215 "..\..\..\ControlForms\FastSetup.xaml"
                this.btn_Cancel = ((System.Windows.Controls.Button)(target));
                
            #line default
            #line hidden
                
            #line 215 "..\..\..\ControlForms\FastSetup.xaml"
                this.btn_Cancel.Click += new System.Windows.RoutedEventHandler(this.btn_Cancel_Click);
                
            #line default
            #line hidden
                return;
            case 73:
            
            #line 216 "..\..\..\ControlForms\FastSetup.xaml"
                this.btn_SetDetector = ((System.Windows.Controls.Button)(target));
                
            #line default
            #line hidden
                
            #line 216 "..\..\..\ControlForms\FastSetup.xaml"
                this.btn_SetDetector.Click += new System.Windows.RoutedEventHandler(this.btn_SetDetector_Click);
                
            #line default
            #line hidden
                return;
            case 74:
            
            #line 217 "..\..\..\ControlForms\FastSetup.xaml"
                this.btn_DrawPipes = ((System.Windows.Controls.Button)(target));
                
            #line default
            #line hidden
                
            #line 217 "..\..\..\ControlForms\FastSetup.xaml"
                this.btn_DrawPipes.Click += new System.Windows.RoutedEventHandler(this.btn_DrawPipes_Click);
                
            #line default
            #line hidden
                return;
            case 75:
            
            #line 218 "..\..\..\ControlForms\FastSetup.xaml"
                this.btn_SetEndcap = ((System.Windows.Controls.Button)(target));
                
            #line default
            #line hidden
                
            #line 218 "..\..\..\ControlForms\FastSetup.xaml"
                this.btn_SetEndcap.Click += new System.Windows.RoutedEventHandler(this.btn_SetEndcap_Click);
                
            #line default
            #line hidden
                return;
            case 76:
            
            #line 219 "..\..\..\ControlForms\FastSetup.xaml"
                this.btn_SetHoles = ((System.Windows.Controls.Button)(target));
                
            #line default
            #line hidden
                
            #line 219 "..\..\..\ControlForms\FastSetup.xaml"
                this.btn_SetHoles.Click += new System.Windows.RoutedEventHandler(this.btn_SetHoles_Click);
                
            #line default
            #line hidden
                return;
            case 77:
            
            #line 220 "..\..\..\ControlForms\FastSetup.xaml"
                this.btn_Calculate = ((System.Windows.Controls.Button)(target));
                
            #line default
            #line hidden
                
            #line 220 "..\..\..\ControlForms\FastSetup.xaml"
                this.btn_Calculate.Click += new System.Windows.RoutedEventHandler(this.btn_Calculate_Click);
                
            #line default
            #line hidden
                return;
            }
            this._contentLoaded = true;
        }
    }
}
