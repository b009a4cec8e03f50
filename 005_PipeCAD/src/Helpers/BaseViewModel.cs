/*
 * Base view model built on Prism's NotificationObject. It gives derived view models a Dispose
 * entry point that runs the overridable OnDispose hook, and a helper that closes an open
 * application window by its Name.
 */
using System;
using Microsoft.Practices.Prism.ViewModel;

using System.Windows;

namespace PipeCAD.Helpers
{
    public class BaseViewModel : NotificationObject
    {
        public void Dispose()
        {
            OnDispose();
        }

        protected virtual void OnDispose()
        {

        }

        protected void CloseWindow(string WindowName)
        {
            try
            {
                Window Window = null;
                foreach (Window temp in Application.Current.Windows)
                {
                    // Names are compared case-insensitively and without surrounding whitespace,
                    // and only the first match is closed. When nothing matches, nothing happens,
                    // and any exception is swallowed.
                    if (temp.Name.Trim().ToLower() == WindowName.Trim().ToLower())
                    {
                        Window = temp;
                        break;
                    }
                }

                if (Window != null)
                {
                    Window.Close();
                }
            }
            catch { }
        }
    }
}
