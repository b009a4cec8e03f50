/*
 * Shows a splash image on startup and keeps it visible for at least about three seconds. The image
 * is a logo file from the application folder, tried as jpg, png, bmp and then gif, with the
 * bundled splash.jpg as the fallback. A separate STA thread shows the window, waits for
 * SplashClosing, then closes it. Any error during setup is swallowed.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Threading;

namespace PipeCAD.Dialogs
{
	/// <summary>
	/// Interaction logic for SplashDialog.xaml
	/// </summary>
	public partial class SplashDialog : Window
	{
		/// <summary>
		/// Set true by other code to ask for closing; volatile so the polling thread sees the
		/// change.
		/// </summary>
		public volatile bool SplashClosing;

		public SplashDialog()
		{
			InitializeComponent();
			try
			{
				if (System.IO.File.Exists(AppDomain.CurrentDomain.BaseDirectory + "/logo.jpg"))
				{
					imgSplash.Source = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "/logo.jpg"));
				}
				else if (System.IO.File.Exists(AppDomain.CurrentDomain.BaseDirectory + "/logo.png"))
				{
					imgSplash.Source = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "/logo.png"));
				}
				else if (System.IO.File.Exists(AppDomain.CurrentDomain.BaseDirectory + "/logo.bmp"))
				{
					imgSplash.Source = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "/logo.bmp"));
				}
				else if (System.IO.File.Exists(AppDomain.CurrentDomain.BaseDirectory + "/logo.gif"))
				{
					imgSplash.Source = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "/logo.gif"));
				}
				else
				{
					imgSplash.Source = new BitmapImage(new Uri(@"../Images/splash.jpg", UriKind.Relative));
				}
				SplashClosing = false;
				var backgroundThread = new Thread(BackgroundThread);
				// Show and Close are sent through the dispatcher because the window belongs to the
				// UI thread.
				backgroundThread.SetApartmentState(ApartmentState.STA);
				backgroundThread.Start();
			}
			catch { }
		}

		private void BackgroundThread()
		{
			if (Application.Current != null)
			{
				var dispatcher = Application.Current.Dispatcher;
				dispatcher.BeginInvoke((Action)(() => Show()));
				// The countdown falls by 10 per poll, so it only approximates elapsed
				// milliseconds. Closing after 1000 ms sleeps about 2000 ms more, and closing after
				// 3000 ms or later does not wait further.
				int iTimeLeft = 3000;
				while (SplashClosing == false)
				{
					Thread.Sleep(10);
					iTimeLeft -= 10;
				}
				if (iTimeLeft > 0)
				{
					Thread.Sleep(iTimeLeft);
				}
				dispatcher.BeginInvoke((Action)(() => Close()));
			}
		}
	}
}
