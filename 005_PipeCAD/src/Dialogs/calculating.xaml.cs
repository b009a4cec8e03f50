/*
 * Displays a wait window whose two text blocks are filled right after InitializeComponent creates
 * them, using translator keys paired with English default strings.
 */
using System.Windows;

namespace PipeCAD.Dialogs
{
	/// <summary>
	/// Interaction logic for Calculating.xaml
	/// </summary>
	public partial class Calculating : Window
	{
		public Calculating()
		{
			InitializeComponent();

			// Loads localizable text
			tbkOperation.Text = Languages.Translator.GetString("CALCULATING_OPERATION", "The operation may take a few moments to complete.");
			tbkCalculating.Text = Languages.Translator.GetString("CALCULATING_WAIT", "Calculating...Please, wait.");
		}
	}
}
