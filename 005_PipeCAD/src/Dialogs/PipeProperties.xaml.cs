namespace PipeCAD.Dialogs {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;

  using PipeCAD.CadObjects;
  using PipeCAD.Core;
  using PipeCAD.Drawings;
  using PipeCAD.Helpers;
  using PipeCAD.Languages;
  using PipeCAD.Misc;

  /// <summary>
  /// Creates dialog box for showing particular properties of a cadobject.
  /// </summary>
  public partial class PipeProperties : CustomWindow {
    /// <summary>
    /// The Cad2ptObject to be used by the dialog.
    /// </summary>
    private Cad2ptObject _pipe;
    
    /// <summary>
    /// String representation of the pipe size. 
    /// </summary>
    private string _pipeSize;

    /// <summary>
    /// Gets or sets boolean which decides whether to recalculate piperun.
    /// </summary>
    public bool ShouldCalculate;

    /// <summary>
    /// Initializes a new instance of the <see cref="PipeProperties"/> class.
    /// </summary>
    public PipeProperties() {
      InitializeComponent();
      btn_OK.Focus();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PipeProperties"/> class.
    /// </summary>
    /// <param name="pipe">
    /// Pipe whose properties must be manipulated .
    /// </param>
    public PipeProperties(Cad2ptObject pipe) : this() {
      _pipe = pipe;

      if (pipe is PipeObject) {
        Customize((PipeObject)pipe);
      } else if (pipe is OutlineObject) {
        Customize((OutlineObject)pipe);
      }

      Coordinate coordinate = _pipe.StartPosition;
      tbx_x1.Text = coordinate.X.ToString();
      tbx_y1.Text = coordinate.Y.ToString();
      tbx_z1.Text = coordinate.Z.ToString();

      coordinate = _pipe.EndPosition;
      tbx_x2.Text = coordinate.X.ToString();
      tbx_y2.Text = coordinate.Y.ToString();
      tbx_z2.Text = coordinate.Z.ToString();

      _pipeSize = string.Format("{0:N2}", _pipe.Length);
      tbx_pipeSize.Text = _pipeSize; 
      FillComboBox();
    }

    /// <summary> 
    /// Updates all strings on the dialog in favor of current language settings.
    /// </summary>
    protected override void UpdateStrings() {
      lbl_pipeSize.Content = Translator.GetString("COMMON_LENGTH", "Length"); 
      lbl_metres.Content = Translator.GetString("COMMON_METRES", "m");
      lbl_x1.Content = Translator.GetString("COMMON_X1", "X1");
      lbl_y1.Content = Translator.GetString("COMMON_Y1", "Y1");
      lbl_z1.Content = Translator.GetString("COMMON_Z1", "Z1"); 
      lbl_x2.Content = Translator.GetString("COMMON_X2", "X2"); 
      lbl_y2.Content = Translator.GetString("COMMON_Y2", "Y2");
      lbl_z2.Content = Translator.GetString("COMMON_Z2", "Z2"); 
      lbl_type.Content = Translator.GetString("MENUITEM_PIPETYPE", "Pipe type");
      btn_OK.Content = Translator.GetString("COMMON_OK", "OK");
      btnCancel.Content = Translator.GetString("COMMON_CANCEL", "Cancel");
      btnHelp.Content = Translator.GetString("COMMON_HELP", "Help"); 
    }

    /// <summary>
    /// Fills all items of the combo box.
    /// </summary>
    private void FillComboBox() {
      string pipeMaker = XmlReader.Singleton.GetInternalData(
        XmlReader.InternalTitle.PIPE, XmlReader.InternalNode.DEFAULT);
      List<string> pipes = XmlReader.Singleton.GetInternalNodes(
        XmlReader.InternalTitle.PIPES);
      for (int i = 0; i < pipes.Count; ++i) {
        string[] pipedata = pipes[i].Split(',');
        if (pipedata.Count() >= 4) {
          cbx_TypeSelect.Items.Add(pipedata[3]);
          if (pipedata[3].Replace(" ", "").Equals(pipeMaker.Replace(" ", ""), 
            StringComparison.InvariantCultureIgnoreCase)) {
            cbx_TypeSelect.SelectedIndex = cbx_TypeSelect.Items.Count - 1;
          }
        }
      }
    }

    /// <summary>
    /// Customizes dialog for pipe.
    /// </summary>
    /// <param name="pipe">Pipe to be used.</param>
    private void Customize(PipeObject pipe) {
      string info = Translator.GetString("EDIT_PIPE_TITLE", "Pipe properties");
      if (pipe.Section != 0) { 
        Title = "[" + pipe.Reference.Text.Replace(" ", string.Empty) + "] " + info;
      } else {
        Title = info;
      }

      lbl_type.Visibility = Visibility.Visible; 
      cbx_TypeSelect.Visibility = Visibility.Visible;   
    }

    /// <summary>
    /// Customizes dialog for outline.
    /// </summary>
    /// <param name="outline">Outline to be used.</param>
    private void Customize(OutlineObject outline) {
      Title = Translator.GetString("EDIT_OUTLINE_TITLE", "Outline properties");

      lbl_type.Visibility = Visibility.Hidden; 
      cbx_TypeSelect.Visibility = Visibility.Hidden;   
    }

    /// <summary>
    /// Event on OK. 
    /// First validates user input, then set new start and end positions for 
    /// the pipe. 
    /// In the 3D view the pipe must run along a single axis. The length of
    /// the pipe is also updated. 
    /// Changes in type of the pipe will take effect only after recalculating.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event arguments.</param>
    protected override void btn_OK_Click(object sender, RoutedEventArgs e) {
      double x1 = 0.0, x2 = 0.0, y1 = 0.0, y2 = 0.0, z1 = 0.0, z2 = 0.0;

      // Check whether boxes data are valid.
      if (!Translator.Singleton.ParseTextBox(ref x1, tbx_x1, 
        ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE)) {
        return;
      }
      if (!Translator.Singleton.ParseTextBox(ref y1, tbx_y1, 
        ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE)) {
        return;
      }
      if (!Translator.Singleton.ParseTextBox(ref z1, tbx_z1, 
        ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE)) {
        return;
      }
      if (!Translator.Singleton.ParseTextBox(ref x2, tbx_x2, 
        ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE)) {
        return;
      }
      if (!Translator.Singleton.ParseTextBox(ref y2, tbx_y2, 
        ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE)) {
        return;
      }
      if (!Translator.Singleton.ParseTextBox(ref z2, tbx_z2, 
        ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE)) {
        return;
      }

      Coordinate localStart = new Coordinate(x1, y1, z1);
      Coordinate localEnd = new Coordinate(x2, y2, z2);

      ErrorMsg.ErrorType error = 
        Zoomer.Singleton.IsCoordinateValid(ref localStart);
      if (error != ErrorMsg.ErrorType.ERR_NOERROR) {
        ErrorMsg.ShowError(error, MessageBoxImage.Hand);
        return;
      }

      error = Zoomer.Singleton.IsCoordinateValid(ref localEnd);
      if (error != ErrorMsg.ErrorType.ERR_NOERROR) {
        ErrorMsg.ShowError(error, MessageBoxImage.Hand);
        return;
      }

      // In the 3D view the pipe may change along one axis only.
      if (PiperunManager.Singleton.CurrentView == Common.View.THREED_VIEW) {
        int snapCount = 0;

        if (localEnd.X - localStart.X != 0) {
          snapCount++;
        }
 
        if (localEnd.Y - localStart.Y != 0) {
          snapCount++;
        }
  
        if (localEnd.Z - localStart.Z != 0) {
          snapCount++;
        }

        if (snapCount > 1) {
          ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 
            MessageBoxImage.Hand);
          return;
        }
      }
      bool wasNotOnPipe = false;
      if (_pipe is PipeObject) {
        List<HoleObject> holes = Pipecad.Singleton.ObjectsDatabase.GetHolesOnPipe((PipeObject)_pipe);
        foreach (HoleObject hole in holes) {
          PipeObject pipe = new PipeObject(localStart, localEnd);
          if (!pipe.IsPointOnPipe(hole.StartPosition, false) && !(hole is EndcapObject)) {
            wasNotOnPipe = true;
          }
        }
      }
      if (wasNotOnPipe) {
        if (ErrorMsg.ShowQuestion(ErrorMsg.ErrorType.ERR_AUTOADD_WARNING) == false) {
          return;
        }
      }
      // Handle the length of the pipe.
      if (tbx_pipeSize.Text != _pipeSize) {
        double size;
        if (!double.TryParse(tbx_pipeSize.Text.Replace(',', '.'),
        System.Globalization.NumberStyles.AllowDecimalPoint,
        System.Globalization.CultureInfo.InvariantCulture, out size)) {
          ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 
            MessageBoxImage.Hand);
          return;
        } 
        if (size <= 0) {
          ErrorMsg.ShowError(ErrorMsg.ErrorType.ERR_CADOBJECT_BADCOORDINATE, 
            MessageBoxImage.Hand);
          return;
        } 
        System.Windows.Media.Media3D.Vector3D movement = new 
          System.Windows.Media.Media3D.Vector3D( 
          localEnd.X - localStart.X, 
          localEnd.Y - localStart.Y, 
          localEnd.Z - localStart.Z);
        movement.Normalize();

        System.Windows.Media.Media3D.Vector3D newSize = new 
          System.Windows.Media.Media3D.Vector3D(
          movement.X * size, 
          movement.Y * size, 
          movement.Z * size);

        Coordinate newEnd = new Coordinate( 
          localStart.X + newSize.X,
          localStart.Y + newSize.Y, 
          localStart.Z + newSize.Z);

        error = Zoomer.Singleton.IsCoordinateValid(ref newEnd);
        if (error != ErrorMsg.ErrorType.ERR_NOERROR) {
          ErrorMsg.ShowError(error, MessageBoxImage.Hand);
          return;
        }
        _pipe.MoveStartPosition(localStart);
        _pipe.MoveEndPosition(localEnd);
        Undoer.undoer.ManageUndo(false);
        _pipe.MoveEndPosition(newEnd);
      } else {
        _pipe.MoveStartPosition(localStart);
        _pipe.MoveEndPosition(localEnd);
      }
      // Handle the holes on the pipe.
      if (_pipe is PipeObject) {
        List<HoleObject> holes = Pipecad.Singleton.ObjectsDatabase.GetHolesOnPipe((PipeObject)_pipe);
        foreach (HoleObject hole in holes) {
          if (!((PipeObject)_pipe).IsPointOnPipe(hole.StartPosition, false)) {
            if (hole is EndcapObject) {
              hole.MoveStartPosition(_pipe.EndPosition);
            } else {
              Pipecad.Singleton.RemoveObject(hole);
            }
            Pipecad.Singleton.RedrawAllObjects(false);
          }
          if (hole is EndcapObject) {
            hole.MoveStartPosition(_pipe.EndPosition);
          }
        }
      }
      if (_pipe.Length == 0) {
        Undoer.undoer.ManageUndo(false);
        Pipecad.Singleton.RemoveObject(_pipe);
      }

      // Set pipe type here, but it will take effect only after calculating.
      if (PipeTypeManager.pipeTypeManager != null &&
        cbx_TypeSelect.SelectedValue != null) {
        string pipe = cbx_TypeSelect.SelectedValue.ToString();
        List<string> pipes = XmlReader.Singleton.GetInternalNodes(
          XmlReader.InternalTitle.PIPES);
        for (int i = 0; i < pipes.Count; ++i) {
          string[] pipedata = pipes[i].Split(',');
          if (pipedata.Count() >= 4) {
            cbx_TypeSelect.Items.Add(pipedata[3]);
            if (pipedata[3].Replace(" ", "").Equals(pipe.Replace(" ", ""),
              StringComparison.InvariantCultureIgnoreCase)) {
              XmlReader.Singleton.SetInternalData(
                XmlReader.InternalTitle.PIPE,
                XmlReader.InternalNode.DEFAULT, pipe);
              PipeTypeManager.pipeTypeManager.FillDataFromXml();
            }
          }
        }
      }
      Populate3D.Singleton.RefreshDrawing();

      // To avoid any errors and unexpected behaviour of the program, the
      // run is being updated automatically, if any changes were made.
      try {
        if (ShouldCalculate) { 
          for (int i = 0; i < Pipecad.Singleton.ResultsDatabaseList.Count; ++i) {
            Calculator calc = new Calculator(
              Pipecad.Singleton.ResultsDatabaseList[i], null);
            Mouse.OverrideCursor = Cursors.Wait;
            ErrorMsg.ErrorType ErrType = calc.Calculate(
              Calculator.OptionsType.USE_DEFINED_HOLES);
            if (ErrType != ErrorMsg.ErrorType.ERR_NOERROR) {
              Mouse.OverrideCursor = Cursors.Arrow;
              ErrorMsg.ShowError(ErrType, MessageBoxImage.Hand);
              Close();
              return;
            }
            Mouse.OverrideCursor = Cursors.Arrow;
          }
          Pipecad.Singleton.RefreshWindows(false); 
        }
      } catch (Exception ex) {
        Mouse.OverrideCursor = Cursors.Arrow;
        MessageBox.Show(ex.Message, Title, MessageBoxButton.OK,
          MessageBoxImage.Hand);
      }
      Close();
    }

    /// <summary>
    /// Event for help button.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event arguments.</param>
    protected override void btn_Help_Click(object sender, RoutedEventArgs e) {
      if (_pipe is OutlineObject) {
        Translator.ShowHelp("/Topics_CSH/Outline_properties.htm");
      } else {
        Translator.ShowHelp("/Topics_CSH/Pipe_properties.htm");
      }
      if (e != null) {
        e.Handled = true;
      }
    }

    /// <summary>
    /// Pipe will no longer be selected. Useful is user cancels dialog or exits
    /// Pipecad application.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event arguments.</param>
    protected override void Window_Closing(object sender, EventArgs e) {
      _pipe.IsSelected = false;
      _pipe.PropertiesDialog = null;
      base.Window_Closing(sender, e);
    }
  }
}
