/*
 * Edits the snap grid's cell size and total area per side, both in metres. The constructor fills
 * the fields from the shared Zoomer state, and UpdateStrings sets the translated labels. On OK,
 * both values are parsed and validated. Granularity is checked before area, and the user confirms
 * a size change. The area is then rounded up to a whole number of cells. Finally the values are
 * stored in Zoomer and the XML settings, and the grid is rebuilt and everything redrawn.
 */
using System;
using System.Windows;
using PipeCAD.Core;
using PipeCAD.Languages;
using PipeCAD.Helpers;
using PipeCAD.Misc;
using PipeCAD.Drawings;

namespace PipeCAD.Dialogs
{
	/// <summary>
	/// Interaction logic for SnapGridProperties.xaml
	/// </summary>
	public partial class SnapGridProperties : CustomWindow
	{
		public SnapGridProperties()
		{
			InitializeComponent();

			// Loads current snap grid data
			tbx_snapGridArea.Text = Zoomer.Singleton.Area.ToString();
			tbx_snapGridSize.Text = Zoomer.Singleton.Granularity.ToString();
			cbx_snapgridShown.IsChecked = Zoomer.Singleton.SnapVisibility;

			btn_OK.Focus();
		}

		protected override void UpdateStrings()
		{
			Title = Translator.GetString("MENUITEM_SNAPGRID", "Snap Grid");
			lbl_snapGridSize.Content = Translator.GetString("SNAPGRID_SIZE", "Snap grid size");
			lbl_metres.Content = Translator.GetString("COMMON_METRES", "Metres");
			lbl_snapGridArea.Content = Translator.GetString("SNAPGRID_AREA", "Snap grid area");
			lbl_metresPerSide.Content = String.Concat(Translator.GetString("COMMON_METRES", "Metres"), " ",
				Translator.GetString("SNAPGRID_PERSIDE", "per side"));
			cbx_snapgridShown.Content = Translator.GetString("SNAPGRID_DISPLAY", "Display snap grid");
			btn_OK.Content = Translator.GetString("COMMON_OK", "OK");
			btnCancel.Content = Translator.GetString("COMMON_CANCEL", "Cancel");
			btnHelp.Content = Translator.GetString("COMMON_HELP", "Help");
		}

		protected override void btn_OK_Click(object sender, RoutedEventArgs e)
		{
			// Use tyr/catch to trap unexpected errors
			try
			{
				double iGranularity = 0, iPerSide = 0;
				// A failed parse returns without closing, so the dialog stays open for correction;
				// the parse helper is assumed to report its own error.
				if (!Translator.Singleton.ParseTextBox(ref iGranularity, tbx_snapGridSize, ErrorMsg.ErrorType.ERR_SNAPGRID_SIZE,
						1)) { return; }
				if (!Translator.Singleton.ParseTextBox(ref iPerSide, tbx_snapGridArea, ErrorMsg.ErrorType.ERR_SNAPGRID_AREA, 1))
						{ return; }

				// Size must pass validation before area, so only the first invalid value is
				// reported.
				ErrorMsg.ErrorType iResult = Zoomer.Singleton.IsResolutionValid(iGranularity);
				if (iResult != ErrorMsg.ErrorType.ERR_NOERROR)
				{
					ErrorMsg.ShowError(iResult, MessageBoxImage.Hand);
					return;
				}
				iResult = Zoomer.Singleton.IsAreaValid(iPerSide);
				if (iResult != ErrorMsg.ErrorType.ERR_NOERROR)
				{
					ErrorMsg.ShowError(iResult, MessageBoxImage.Hand);
					return;
				}

				// Asks the user to continue if the grid size changes (will need to redisplay the Snap Grid)
				if (iGranularity != Zoomer.Singleton.Granularity)
				{
					// Declining the question leaves the dialog open with nothing saved.
					if (!ErrorMsg.ShowQuestion(ErrorMsg.ErrorType.ERR_SNAPGRID_CONTINUE)) return;
				}

				// Per side / Granularity = integer no remainder, if not:
				if ((decimal)iPerSide % (decimal)iGranularity != 0)
				{
					// Decimal is used in the check above because a double remainder such as 0.3 %
					// 0.1 is not exactly zero. For example, area 10 with size 3 leaves remainder
					// 1, so the area becomes 3 * (3 + 1) = 12.
					iPerSide = iGranularity * ((int)(iPerSide / iGranularity) + 1);
				}

				// Saves the data (until the application ends)
				Zoomer.Singleton.Granularity = iGranularity;
				// Zoomer holds the live values and the XML file holds the persisted ones, so both
				// must be written.
				Zoomer.Singleton.Area = iPerSide;
				if (cbx_snapgridShown.IsChecked == true)
				{
					Zoomer.Singleton.SnapVisibility = true;
					XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.SNAP, XmlReader.InternalNode.GRID, "1");
				}
				else
				{
					Zoomer.Singleton.SnapVisibility = false;
					XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.SNAP, XmlReader.InternalNode.GRID, "0");
				}

				// Saves the settings to the XML file, to be read when the application restarts
				XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.SNAP, XmlReader.InternalNode.AREA,
					iPerSide.ToString("0.0").Replace(',', '.'));
				// The comma is replaced so the file always uses a dot decimal separator whatever
				// the culture formatting produced, e.g. "2,5" becomes "2.5".
				XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.SNAP, XmlReader.InternalNode.GRANULARITY,
					iGranularity.ToString("0.0").Replace(',', '.'));

				// Recalculates the snap grid and redisplays the changes
				Snapgrid.Singleton.Reset();
				// The snap grid is reset before resizing and redrawing, so the redraw uses the new
				// values.
				Zoomer.Singleton.ResizeSnap();
				Pipecad.Singleton.RedrawAllObjects(true);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
			}

			// This is reached after success and after a caught exception alike, but not after the
			// early returns above.
			Close();
		}

		protected override void btn_Help_Click(object sender, RoutedEventArgs e)
		{
			Translator.ShowHelp("/Topics_CSH/Snap_Grid.htm");
			if (e != null) e.Handled = true;
		}
	}
}
