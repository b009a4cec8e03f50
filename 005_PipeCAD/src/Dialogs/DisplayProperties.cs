/*
 * Implements a dialog for editing a display object's start coordinates and display type. The
 * constructor fills the X1/Y1/Z1 boxes from the object's start position. It also fills the type
 * list with the descriptions of XML products whose Id matches the MODULASER_DISPLAY node. OK
 * parses and validates the point, moves the object, stores the chosen type and redraws the 3D
 * view. Closing the window clears the object's selection and its link back to this dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PipeCAD.CadObjects;
using PipeCAD.Helpers;
using PipeCAD.Languages;
using PipeCAD.Misc;
using System.Linq;

namespace PipeCAD.Dialogs
{
    public partial class DisplayProperties : CustomWindow
    {
        #region Properties
        /// <summary>
        /// Set only by the constructor that takes a DisplayObject; OK and closing both dereference
        /// it.
        /// </summary>
        private DisplayObject _display;
        #endregion

        #region Constructor
        public DisplayProperties()
        {
            InitializeComponent();
            btn_OK.Focus();
        }

        public DisplayProperties(DisplayObject display)
            : this()
        { 
            _display = display;

            Coordinate point = _display.StartPosition;
            tbx_x1.Text = point.X.ToString();
            tbx_y1.Text = point.Y.ToString();
            tbx_z1.Text = point.Z.ToString();

            // The combo index is used directly as the part number, so item order here must match
            // the order the part numbers refer to.
            foreach (XmlProductObject item in XmlReader.Singleton.XmlProductList.Where(x => x.Id == XmlReader.Singleton.GetIdFromNode(XmlReader.Node.MODULASER_DISPLAY)))
            {
                cbx_TypeSelect.Items.Add(item.Description);
            }
            // Preselects the object's current type by treating PartNumber as an index into the
            // filtered list.
            cbx_TypeSelect.SelectedIndex = _display.PartNumber;
        }
        #endregion

        #region Methods
        protected override void UpdateStrings()
        {
            Title = Translator.GetString("EDIT_DISPLAY_TITLE", "Display properties");
            lbl_x1.Content = Translator.GetString("COMMON_X1", "X1");
            lbl_y1.Content = Translator.GetString("COMMON_Y1", "Y1");
            lbl_z1.Content = Translator.GetString("COMMON_Z1", "Z1");
            lbl_type.Content = Translator.GetString("MENUITEM_DISPLAYTYPE", "Display type");
            btn_OK.Content = Translator.GetString("COMMON_OK", "OK");
            btnCancel.Content = Translator.GetString("COMMON_CANCEL", "Cancel");
        }

        protected override void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            // Each parse below returns early on bad text, leaving the dialog open and the object
            // unchanged.
            double x = 0.0, y = 0.0, z = 0.0;

            //X1
            if (!Translator.Singleton.ParseTextBox(ref x, tbx_x1, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE)) return;
            //Y1
            if (!Translator.Singleton.ParseTextBox(ref y, tbx_y1, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE)) return;
            //Z1
            if (!Translator.Singleton.ParseTextBox(ref z, tbx_z1, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE)) return;

            Coordinate point = new Coordinate(x, y, z);
            // The point is passed by ref, so validation may adjust it before it is applied; any
            // code other than ERR_NOERROR aborts after showing the error.
            ErrorMsg.ErrorType result = Zoomer.Singleton.IsCoordinateValid(ref point);
            if (result != ErrorMsg.ErrorType.ERR_NOERROR)
            {
                ErrorMsg.ShowError(result, System.Windows.MessageBoxImage.Error);
                return;
            }

            _display.MoveStartPosition(point);
            _display.PartNumber = cbx_TypeSelect.SelectedIndex;
            // The chosen index is also saved as the DEFAULT internal value for MODULASER_DISPLAY
            // under HOLECALCOPTIONS, besides being set on this object.
            XmlReader.Singleton.SetInternalData(
                            XmlReader.InternalTitle.HOLECALCOPTIONS, XmlReader.Node.MODULASER_DISPLAY, XmlReader.InternalNode.DEFAULT,
                            cbx_TypeSelect.SelectedIndex.ToString());

            Populate3D.Singleton.RefreshDrawing();

            this.Close();
        }

        protected override void Window_Closing(object sender, EventArgs e)
        {
            // Runs on both OK and Cancel, so the object is always deselected and detached from
            // this dialog.
            _display.IsSelected = false;
            _display.PropertiesDialog = null;
            base.Window_Closing(sender, e);
        }
        #endregion
    }
}
