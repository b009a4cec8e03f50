/*
 * Holds any object in the Data dependency property; as a Freezable placed in resources it can
 * receive bindings and pass Data to elements outside the visual tree.
 */
using System.Windows;

namespace RemoteSW.Helpers
{
    #region Converters
    public class BindingProxy : Freezable
    {
        #region Overrides of Freezable

        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        #endregion

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }
    }
    #endregion
}
