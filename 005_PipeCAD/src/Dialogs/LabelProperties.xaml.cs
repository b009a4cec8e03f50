/*
 * Edits one LabelObject in a dialog: the label constructor fills the fields from the label's two
 * positions and its text settings, and the OK handler checks the six coordinates, writes every
 * setting back to the label, clears and redraws it, then closes. However the window is closed, the
 * label is unselected and its PropertiesDialog link is cleared. Captions come from Translator,
 * with the English text as fallback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;

using PipeCAD.Helpers;
using PipeCAD.CadObjects;
using PipeCAD.Languages;
using PipeCAD.Core;
using PipeCAD.Misc;
using PipeCAD.Drawings;

namespace PipeCAD.Dialogs
{
  public partial class LabelProperties : CustomWindow
  {
    /// <summary>
    /// The label being edited; set only by the label constructor and used by the OK handler and
    /// Window_Closing.
    /// </summary>
    private LabelObject _label;

    public LabelProperties()
    {
      this.InitializeComponent();
      this.tbk_text.Focus();
    }
    /// <summary>
    /// Fills the fields from the label; if its start or end position is null, every field after
    /// that point keeps its default, and any exception while filling is swallowed, leaving the
    /// dialog partly filled.
    /// </summary>
    public LabelProperties(LabelObject label)
      : this()
    {
      try
      {
        this._label = label;
        this.tbk_text.Focus();
        // Values for font sizes

        for (int i = 8; i < 36; i += 2)
        {
          // Offers the even sizes 8 to 34, fourteen values, stored as ints so the OK handler can
          // cast SelectedValue back to int.
          this.cbx_size.Items.Add(i);
        }
        Coordinate startPosition = this._label.StartPosition;
        if (startPosition == null)
        {
          return;
        }
        this.tbx_x1.Text = startPosition.X.ToString();
        this.tbx_y1.Text = startPosition.Y.ToString();
        this.tbx_z1.Text = startPosition.Z.ToString();
        Coordinate endPosition = this._label.EndPosition;
        if (endPosition == null)
        {
          return;
        }
        this.tbx_x2.Text = endPosition.X.ToString();
        this.tbx_y2.Text = endPosition.Y.ToString();
        this.tbx_z2.Text = endPosition.Z.ToString();
        this.tbk_text.Text = this._label.GetText();
        this.cbx_showBorder.IsChecked = new bool?(this._label.GetBackground());
        this.cbx_size.SelectedValue = this._label.GetFontSize();
        this.cbx_align.SelectedIndex = (int)this._label.GetAlignment();
        this.cbx_bold.IsChecked = new bool?(this._label.GetBold());
        this.cbx_italic.IsChecked = new bool?(this._label.GetItalic());
        this.cbx_underline.IsChecked = new bool?(this._label.GetUnderline());
        this.cbx_color.SelectedColor = this._label.GetColor();
      }
      catch
      {
      }
    }

    protected override void UpdateStrings()
    {
      this.Title = Translator.GetString("EDIT_LABEL_TITLE", "Label properties");

      this.lbl_text.Content = Translator.GetString("EDIT_LABEL_TEXT", "Text");
      this.lbl_x1.Content = Translator.GetString("COMMON_X1", "X1");
      this.lbl_y1.Content = Translator.GetString("COMMON_Y1", "Y1");
      this.lbl_z1.Content = Translator.GetString("COMMON_Z1", "Z1");
      this.lbl_x2.Content = Translator.GetString("COMMON_X2", "X2");
      this.lbl_y2.Content = Translator.GetString("COMMON_Y2", "Y2");
      this.lbl_z2.Content = Translator.GetString("COMMON_Z2", "Z2");
      this.cbx_showBorder.Content = Translator.GetString("EDIT_LABEL_BORDER", "Show border");
      this.lbl_align.Content = Translator.GetString("EDIT_LABEL_ALIGN", "Align");
      this.lbl_size.Content = Translator.GetString("EDIT_LABEL_SIZE", "Size");

      // Added in this order so that the index matches the numbers of LabelObject.alignment, which
      // the constructor and the OK handler cast to and from SelectedIndex.
      this.cbx_align.Items.Add(Translator.GetString("EDIT_LABEL_ALIGNLEFT", "Left"));
      this.cbx_align.Items.Add(Translator.GetString("EDIT_LABEL_ALIGNCENTER", "Center"));
      this.cbx_align.Items.Add(Translator.GetString("EDIT_LABEL_ALIGNRIGHT", "Right"));

      this.cbx_bold.Content = Translator.GetString("EDIT_LABEL_BOLD", "Bold");
      this.cbx_italic.Content = Translator.GetString("EDIT_LABEL_ITALIC", "Italic");
      this.cbx_underline.Content = Translator.GetString("EDIT_LABEL_UNDERLINE", "Underline");

      this.lbl_color.Content = Translator.GetString("EDIT_LABEL_COLOR", "Colour");

      this.btn_OK.Content = Translator.GetString("COMMON_OK", "OK");
      this.btnCancel.Content = Translator.GetString("COMMON_CANCEL", "Cancel");
      this.btnHelp.Content = Translator.GetString("COMMON_HELP", "Help");
    }

    protected override void btn_Help_Click(object sender, RoutedEventArgs e)
    {
      Translator.ShowHelp("/Topics_CSH/Label_properties.htm");
      if (e != null)
      {
        e.Handled = true;
      }
    }

    protected override void Window_Closing(object sender, EventArgs e)
    {
      // Unselects the label and drops its reference to this dialog before the base class handles
      // the closing.
      this._label.IsSelected = false;
      this._label.PropertiesDialog = null;
      base.Window_Closing(sender, e);
    }

    /// <summary>
    /// Nothing on the label changes until every check passes; any failed check returns with the
    /// dialog still open.
    /// </summary>
    protected override void btn_OK_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        // Parse all the position values. They have to be valid
        double oldValue1 = 0.0;
        double oldValue2 = 0.0;
        double oldValue3 = 0.0;
        double oldValue4 = 0.0;
        double oldValue5 = 0.0;
        double oldValue6 = 0.0;
        // Parses X1, Y1, Z1, X2, Y2, Z2 in that order and stops at the first box that does not
        // parse.
        bool okvalue1 = Translator.Singleton.ParseTextBox(ref oldValue1, this.tbx_x1, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1);
        if (!okvalue1)
        {
          return;
        }
        bool okvalue2 = Translator.Singleton.ParseTextBox(ref oldValue2, this.tbx_y1, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1);
        if (!okvalue2)
        {
          return;
        }
        bool okvalue3 = Translator.Singleton.ParseTextBox(ref oldValue3, this.tbx_z1, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1);
        if (!okvalue3)
        {
          return;
        }
        bool okvalue4 = Translator.Singleton.ParseTextBox(ref oldValue4, this.tbx_x2, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1);
        if (!okvalue4)
        {
          return;
        }
        bool okvalue5 = Translator.Singleton.ParseTextBox(ref oldValue5, this.tbx_y2, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1);
        if (!okvalue5)
        {
          return;
        }
        bool okvalue6 = Translator.Singleton.ParseTextBox(ref oldValue6, this.tbx_z2, ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 1);
        if (!okvalue6)
        {
          return;
        }
        Coordinate startPosition = new Coordinate(oldValue1, oldValue2, oldValue3);
        Coordinate endPosition = new Coordinate(oldValue4, oldValue5, oldValue6);
        // The coordinate is passed by reference, so the values applied to the label are those left
        // after the check; a result other than the enum's default value is an error shown to the
        // user.
        ErrorMsg.ErrorType error = Zoomer.Singleton.IsCoordinateValid(ref startPosition);
        if (error != default(ErrorMsg.ErrorType))
        {
          ErrorMsg.ShowError(error, MessageBoxImage.Hand);
          return;
        }
        error = Zoomer.Singleton.IsCoordinateValid(ref endPosition);
        if (error != default(ErrorMsg.ErrorType))
        {
          ErrorMsg.ShowError(error, MessageBoxImage.Hand);
          return;
        }
        // A label whose two ends coincide is rejected as a bad coordinate, e.g. (1, 2, 0) for both
        // ends.
        if (startPosition.AreCoordinatesEqual(endPosition))
        {
          ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, MessageBoxImage.Hand);
          return;
        }

        // All the data is valid
        this._label.MoveStartPosition(startPosition);
        this._label.MoveEndPosition(endPosition);
        this._label.SetText(this.tbk_text.Text);
        // An unchecked or indeterminate box (false or null) counts as false.
        this._label.SetBackground(this.cbx_showBorder.IsChecked == true);
        this._label.SetFontSize((int)this.cbx_size.SelectedValue);
        this._label.SetAlignment((LabelObject.alignment)this.cbx_align.SelectedIndex);
        this._label.SetBold(this.cbx_bold.IsChecked == true);
        this._label.SetItalic(this.cbx_italic.IsChecked == true);
        this._label.SetUnderline(this.cbx_underline.IsChecked == true);
        this._label.SetColor(this.cbx_color.SelectedColor);
        this._label.ClearObject();
        this._label.DrawObject();
      }
      catch (Exception ex)
      {
        // Any exception while applying is shown under the window title and keeps the dialog open;
        // only a complete pass reaches Close.
        MessageBox.Show(ex.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
        return;
      }
      this.Close();
    }
  }
}
