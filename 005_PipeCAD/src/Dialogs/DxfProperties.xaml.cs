/*
 * Edits an existing imported DXF object through a dialog. The constructor copies the object's
 * start position, scale and opacity into text boxes. On OK the five boxes are parsed back, written
 * to the object, and every object is redrawn. Closing the window unselects the object and clears
 * its PropertiesDialog link.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PipeCAD.Misc;
using PipeCAD.Drawings;
using PipeCAD.Languages;
using CustomDXF;
using PipeCAD.CadObjects;
using PipeCAD.Core;

namespace PipeCAD.Dialogs
{
	/// <summary>
	/// Interaction logic for DxfProperties.xaml
	/// </summary>
	public partial class DxfProperties :PipeCAD.Helpers.CustomWindow
	{
		/// <summary>
		/// The object being edited; only the one-argument constructor sets it, and the OK handler
		/// and Window_Closing both use it.
		/// </summary>
		private CadObjects.DxfObject _dxf;
		
		public DxfProperties ()
		{
            this.InitializeComponent();
            this.btn_OK.Focus();
		}
		
		/// <summary>
		/// Chains to the parameterless constructor so InitializeComponent creates the text boxes
		/// before they are filled; a failure while filling is shown in a message box instead of
		/// being thrown.
		/// </summary>
		public DxfProperties (CadObjects.DxfObject dxf) : this()
		{
			try
			{
				this._dxf = dxf;

				Coordinate coord = this._dxf.StartPosition;
				this.tbxOffsetX.Text = coord.X.ToString();
				this.tbxOffsetY.Text = coord.Y.ToString();
				this.tbxOffsetZ.Text = coord.Z.ToString();
				this.tbxScale.Text =  this._dxf.Scale.ToString();
				// Opacity is shown with one decimal, so 1 appears as "1.0".
				tbxOpacity.Text = this._dxf.Opacity.ToString("0.0");
				
			}
			catch (Exception e)
			{
				MessageBox.Show (e.Message);
			}
		}

		protected override void UpdateStrings()
		{
			lblScale.Content 				= Languages.Translator.GetString ("DXF_SCALE", "Scale");
			lblOpacity.Content				= Languages.Translator.GetString ("DXF_OPACITY", "Opacity");
			lblOffsetX.Content				= Languages.Translator.GetString ("COMMON_X", "X");
			lblOffsetY.Content				= Languages.Translator.GetString ("COMMON_Y", "Y");
			lblOffsetZ.Content				= Languages.Translator.GetString ("COMMON_Z", "Z");
			lblOffset.Content				= Languages.Translator.GetString ("DXF_OFFSET", "Offset");

			btn_OK.Content					= Languages.Translator.GetString ("COMMON_OK", "OK");
			btnCancel.Content				= Languages.Translator.GetString ("COMMON_CANCEL", "Cancel");
		}
		
		protected override void btn_OK_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Mouse.OverrideCursor = Cursors.Wait;
				// The wait cursor is set first, so each failed parse below restores the arrow
				// cursor before returning.
				double scale = 0.0, offsetX = 0.0, offsetY = 0.0, offsetZ = 0.0, opacity = 0.0;
			
				//cargamos los datos
				if (!Languages.Translator.Singleton.ParseTextBox (ref opacity, this.tbxOpacity, Languages.ErrorMsg.ErrorType.ERR_DXF_INCORRECTVALUE, 2)) {Mouse.OverrideCursor= Cursors.Arrow; return;}
                if (!Languages.Translator.Singleton.ParseTextBox(ref scale, this.tbxScale, Languages.ErrorMsg.ErrorType.ERR_DXF_INCORRECTVALUE, 8)) { Mouse.OverrideCursor = Cursors.Arrow; return; }
				if (!Languages.Translator.Singleton.ParseTextBox (ref offsetX, this.tbxOffsetX, Languages.ErrorMsg.ErrorType.ERR_DXF_INCORRECTVALUE, 2)) {Mouse.OverrideCursor= Cursors.Arrow; return;}
				if (!Languages.Translator.Singleton.ParseTextBox (ref offsetY, this.tbxOffsetY, Languages.ErrorMsg.ErrorType.ERR_DXF_INCORRECTVALUE, 2)) {Mouse.OverrideCursor= Cursors.Arrow; return;}
				if (!Languages.Translator.Singleton.ParseTextBox (ref offsetZ, this.tbxOffsetZ, Languages.ErrorMsg.ErrorType.ERR_DXF_INCORRECTVALUE, 2)) {Mouse.OverrideCursor= Cursors.Arrow; return;}

			    //re-cargamos los parametros
				_dxf.Opacity = opacity;
                // Opacity, then start position, then scale are written to the object, and then
                // every object is redrawn so the change shows on screen.
                _dxf.MoveStartPosition(new Coordinate(offsetX, offsetY, offsetZ));
                _dxf.MoveScale(scale);

				//redraw objects
                Pipecad.Singleton.RedrawAllObjects(false);
				Mouse.OverrideCursor = Cursors.Arrow;
			}
			catch (Exception ex)
			{
				Mouse.OverrideCursor = Cursors.Arrow;
				MessageBox.Show(ex.Message);
			}
			finally
			{
				this.Close();
			}
		}
		
		/// <summary>
		/// Clears the object's selection and its PropertiesDialog reference before the base closing
		/// logic runs.
		/// </summary>
		protected override void Window_Closing (object sender, EventArgs e)
		{
		this._dxf.IsSelected = false;
	 	this._dxf.PropertiesDialog = null;
		base.Window_Closing (sender, e);
		}
	}
}
