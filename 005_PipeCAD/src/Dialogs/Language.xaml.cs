/*
 * Shows a WPF dialog for picking the interface language from the translator's dictionary list,
 * then saves the choice and switches the translator when OK is pressed. A dictionary flagged as US
 * uses other units, so a change in that flag also changes snap settings. With a project open and
 * closable, the user is asked first, and on Yes the project is closed and zoom and snap are reset.
 * Without a project, snap area and granularity are converted by 3.2808399, clamped and written to
 * the internal XML settings. The language is stored as the combo box index.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using PipeCAD.Helpers;
using PipeCAD.Languages;
using PipeCAD.Core;
using PipeCAD.Misc;
using PipeCAD.Drawings;

namespace PipeCAD.Dialogs
{
  public partial class Language : CustomWindow
  {
    /// <summary>
    /// Lists each dictionary's language in DictionaryList order, so a combo box index matches a
    /// dictionary's position in that list. Any exception is swallowed, so the dialog can still open
    /// with a partly filled list.
    /// </summary>
    public Language()
    {
      try
      {
        this.InitializeComponent();
        foreach (DictionaryFile dicFile in Translator.Singleton.DictionaryList)
        {
          this.cbx_LanguageSelect.Items.Add(dicFile.Language);
        }
        // Preselects the entry equal to the current language, so pressing OK without a change
        // keeps it.
        this.cbx_LanguageSelect.SelectedValue = Translator.Singleton.CurrentLanguage;
        this.btn_OK.Focus();
      }
      catch
      {
      }
    }

    /// <summary>
    /// Each string is looked up by key, with the English text as fallback; the title and the label
    /// share one key.
    /// </summary>
    protected override void UpdateStrings()
    {
      this.Title = Translator.GetString("MENUITEM_LANGUAGE", "Language");

      this.lbl_Language.Content = Translator.GetString("MENUITEM_LANGUAGE", "Language");

      this.btn_OK.Content = Translator.GetString("COMMON_OK", "OK");
      this.btnCancel.Content = Translator.GetString("COMMON_CANCEL", "Cancel");
    }

    protected override void btn_OK_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        //  Switch between language and units if needed
        string languageId = this.cbx_LanguageSelect.SelectedValue.ToString();
        if (Pipecad.Singleton.ObjectsDatabase != null)
        {
          // Close the file if unit is to be changed
          DictionaryFile newFile = Translator.Singleton.DictionaryList.Where(s => s.Language == languageId).FirstOrDefault();
          // A unit change only needs the prompt when the Close menu item is enabled; otherwise
          // units switch with just a new Zoomer.
          if (Translator.Singleton.IsUSLanguage != newFile.IsUSLanguage && MainWindow.Singleton.menuItem_Btn_Close.IsEnabled)
          {
            // Cancel leaves the dialog open, No closes it without changing the language, and Yes
            // closes the project before the language is applied.
            MessageBoxResult res = ErrorMsg.YesNoCancelQuestion(Translator.GetString("ERR_UNIT_CHANGED", "Unit has been changed, the operation is not fully reliable, the project will close if you continue. Do you want to continue?"));
            if (res == MessageBoxResult.Cancel)
            {
              return;
            }
            if (res == MessageBoxResult.Yes)
            {
              // Close the file and quit for saving if needed
              MainWindow.Singleton.menuItem_Close_Click(null, null);
              // Zoomer initialization so no need to convert
              Zoomer z = new Zoomer();
              // Snap grid and zoom are reset after the project closes, so no unit conversion is
              // needed here.
              Snapgrid.Singleton.Reset();
              Zoomer.Singleton.ResizeSnap();
              Pipecad.Singleton.RedrawAllObjects(true);
              // If the project was not saved during closing, the language is not applied and the
              // dialog stays open.
              if (!MainWindow.Singleton.isSaved)
              {
                return;
              }
            }
            else
            {
              this.Close();
              return;
            }
          }
          else if (Translator.Singleton.IsUSLanguage != newFile.IsUSLanguage)
          {
            // Zoomer initialization so no need to convert
            Zoomer z = new Zoomer();
          }
        }
        else
        {
          // Without a project, change values in the XML file
          try
          {
            DictionaryFile newFile = Translator.Singleton.DictionaryList.Where(s => s.Language == languageId).FirstOrDefault();
            if (Translator.Singleton.IsUSLanguage != newFile.IsUSLanguage)
            {
              Zoomer z = new Zoomer();
              if (newFile.IsUSLanguage)
              {
                // A metric-to-US switch multiplies both values, e.g. area 1000 becomes 3281 and
                // granularity 0.5 becomes 1.6.
                Zoomer.Singleton.Area = Math.Round(Zoomer.Singleton.Area * 3.2808399, 0);
                Zoomer.Singleton.Granularity = Math.Round(Zoomer.Singleton.Granularity * 3.2808399, 1);
                if (Zoomer.Singleton.Granularity < 0.1)
                {
                  Zoomer.Singleton.Granularity = 0.1;
                }
                if (Zoomer.Singleton.Granularity > 10)
                {
                  Zoomer.Singleton.Granularity = 10;
                }
                if (Zoomer.Singleton.Area < 10)
                {
                  Zoomer.Singleton.Area = 10;
                }
                // The US area cap of 16400 is close to the metric cap of 5000 times the factor.
                if (Zoomer.Singleton.Area > 16400)
                {
                  Zoomer.Singleton.Area = 16400;
                }
              }
              else
              {
                // The reverse switch divides, e.g. area 3281 becomes 1000 again; granularity is
                // kept between 0.1 and 10.
                Zoomer.Singleton.Area = Math.Round(Zoomer.Singleton.Area / 3.2808399, 0);
                Zoomer.Singleton.Granularity = Math.Round(Zoomer.Singleton.Granularity / 3.2808399, 1);
                if (Zoomer.Singleton.Granularity < 0.1)
                {
                  Zoomer.Singleton.Granularity = 0.1;
                }
                if (Zoomer.Singleton.Granularity > 10)
                {
                  Zoomer.Singleton.Granularity = 10;
                }
                if (Zoomer.Singleton.Area < 10)
                {
                  Zoomer.Singleton.Area = 10;
                }
                if (Zoomer.Singleton.Area > 5000)
                {
                  Zoomer.Singleton.Area = 5000;
                }
              }
              // Store the values with a dot as decimal separator
              XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.SNAP, XmlReader.InternalNode.AREA, Zoomer.Singleton.Area.ToString("0.0").Replace(',', '.'));
              // The "0.0" format follows the current culture, so a comma decimal separator is
              // replaced by a dot.
              XmlReader.Singleton.SetInternalData(XmlReader.InternalTitle.SNAP, XmlReader.InternalNode.GRANULARITY, Zoomer.Singleton.Granularity.ToString("0.0").Replace(',', '.'));
            }
          }
          catch
          {
          }
        }
        // Save and update
        XmlReader.Singleton.SetData(XmlReader.Title.APP_SETTINGS, XmlReader.Node.LANGUAGE, this.cbx_LanguageSelect.SelectedIndex.ToString());
        // Applied only after the index is stored, and only when every step above completed.
        Translator.Singleton.CurrentLanguage = languageId;
      }
      catch (Exception ex)
      {
        // Any failure is shown in a message box and the dialog stays open.
        MessageBox.Show(ex.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
        return;
      }
      this.Close();
    }
  }
}
