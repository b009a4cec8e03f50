/*
 * A Freezable that carries one object in BindingTarget. Placed in a resource dictionary, it can
 * bind that object to a source, and elements that cannot bind to the object directly reach it
 * through the resource instead. Besides the dependency property, the class only holds the
 * Freezable overrides that let WPF create and clone instances.
 */
using System;
using System.Windows;

namespace RemoteSW.Helpers
{
    /// <summary>
    /// This class is a trick needed to provide XAML data bindings where typical data binding to objects does
    /// not work because the scope of them is limited to their control. Presenting a datagrid with records
    /// of events for instance and having a data bounded button erasing the logservice records. The only way the
    /// button can erase the data is if the instance of the log service object is given to the button outside
    /// the xaml declaration of binding. Before this class such objects could not have binding targets. Attaching this
    /// class to the resources and giving a record in table to be bounded to to standard binding targets allows
    /// for a trick of binding logservice object to a record in a freezable object and having button use it as 
    /// binding resource.
    /// 
    /// To have the binding object in your xaml attach it to page resources.
    /// </summary>
    public class DataResource : Freezable
    {
        #region Dependency Properties
        /// <summary>
        /// The place where the object you want to give to the target is put
        /// </summary>
        public static readonly DependencyProperty BindingTargetProperty =
            DependencyProperty.Register("BindingTarget", typeof(object),
            typeof(DataResource), new UIPropertyMetadata(null));
        #endregion


        #region Constructors
        public DataResource()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Accessor for the BindingTarget dependency property.
        /// </summary>
        public object BindingTarget
        {
            // The value lives in a dependency property, so it can be a binding target and is
            // copied when the Freezable is cloned.
            get { return GetValue(BindingTargetProperty); }
            set { SetValue(BindingTargetProperty, value); }
        }
        #endregion


        /// <summary>
        /// This is necessary for Freezable subclasses.
        /// </summary>
        /// <returns></returns>
        protected override Freezable CreateInstanceCore()
        {
            // Creating the instance through GetType lets clones of a subclass keep the subclass
            // type.
            return (Freezable)Activator.CreateInstance(this.GetType());
        }

        /// <summary>
        /// This is necessary for Freezable subclasses.
        /// </summary>
        /// <param name="sourceFreezable"></param>
        protected sealed override void CloneCore(Freezable sourceFreezable)
        {
            // Sealed so subclasses cannot change cloning; the base implementation copies
            // BindingTarget.
            base.CloneCore(sourceFreezable);
        }
    }
}
