/*
 * Provides the shared base for the dialog view models. It combines change notification from
 * BindableBase, the translator, commands for the window's Loaded event and the OK and Cancel
 * buttons, and events through which views learn of errors, information, window actions and
 * connection changes. Any translator change calls UpdateStrings, so overriding UpdateStrings is
 * how a derived view model refreshes its localized text. Derived classes override
 * HandlerLoadedEvent, DoOK, DoCancel and the CanDo checks. By default both buttons raise a Close
 * window action.
 */
using Microsoft.Practices.Prism.Commands;
using RemoteModel.Communications;
using RemoteModel.Helpers;
using System;
using System.ComponentModel;
using System.Windows;

namespace RemoteSW.ViewModels
{
    public abstract class BaseViewModel : BindableBase
    {
        protected Languages.ITranslator _translator;

        /// <summary>
        /// Chains to the parameterless constructor first, so the commands exist before the
        /// translator subscription. The translator must not be null, since it is dereferenced to
        /// subscribe. A PropertyChanged event for any property name triggers UpdateStrings.
        /// </summary>
        public BaseViewModel(Languages.ITranslator translator)
            : this()
        {
            _translator = translator;
            _translator.PropertyChanged += translator_PropertyChanged;
        }

        /// <summary>
        /// When this constructor is used alone, no translator is stored, so language changes never
        /// trigger UpdateStrings.
        /// </summary>
        public BaseViewModel()
        {
            LoadedCommand = new DelegateCommand(HandleLoadedEventBase, CanExecuteHandlerLoadedEvent);
            OKButtonCommand = new DelegateCommand(DoOK, CanDoOK);
            CancelButtonCommand = new DelegateCommand(DoCancel, CanDoCancel);
        }

        #region Events

        public event EventHandler<ErrorMessageEventArgs> Error;
        /// <summary>
        /// Each raiser does nothing when no handler is attached, so a view model may raise these
        /// before any view has subscribed.
        /// </summary>
        protected void OnError(ErrorMessageEventArgs args)
        {
            if (Error != null)
            {
                Error(this, args);
            }
        }

        public event EventHandler<MessageEventArgs> Information;
        protected void OnInformation(MessageEventArgs args)
        {
            if (Information != null)
            {
                Information(this, args);
            }
        }

        public event EventHandler<WindowActionEventArgs> WindowActionRequested;
        protected void OnWindowAction(WindowActionEventArgs args)
        {
            if (WindowActionRequested != null)
            {
                WindowActionRequested(this, args);
            }
        }

        public event EventHandler<ConnectionEventArgs> ConnectionChanged;
        protected void OnConnectionChanged(ConnectionEventArgs args)
        {
            if (ConnectionChanged != null)
            {
                ConnectionChanged(this, args);
            }
        }

        #endregion

        #region Properties

        public DelegateCommand LoadedCommand { get; private set; }


        #endregion

        #region Methods
        /// <summary>
        /// Checks design mode again before dispatching, so HandlerLoadedEvent never runs inside the
        /// designer, even when the command is executed directly.
        /// </summary>
        private void HandleLoadedEventBase()
        {
            if (CanExecuteHandlerLoadedEvent())
            {
                HandlerLoadedEvent();
            }
        }

        public virtual void HandlerLoadedEvent()
        {
        }

        private bool CanExecuteHandlerLoadedEvent()
        {
            return !DesignerProperties.GetIsInDesignMode(new DependencyObject());
        }
        #endregion

        public DelegateCommand OKButtonCommand { get; private set; }
        public DelegateCommand CancelButtonCommand { get; private set; }

        /// <summary>
        /// Raises the same Close action and flag as DoCancel, so with the base behavior a view
        /// receives identical arguments from both buttons.
        /// </summary>
        public virtual void DoOK()
        {
            OnWindowAction(new WindowActionEventArgs(WindowAction.Close, true));            
        }

        public virtual bool CanDoOK()
        {
            return true;
        }

        public virtual void DoCancel()
        {
            OnWindowAction(new WindowActionEventArgs(WindowAction.Close, true));
        }

        protected virtual bool CanDoCancel()
        {
            return true;           
        }

        #region Protected Methods

        private void translator_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateStrings();
        }

        #endregion

        #region Public Methods

        public virtual void UpdateStrings()
        {

        }

        public virtual void Initialize()
        {
        }

        #endregion
    }
}
