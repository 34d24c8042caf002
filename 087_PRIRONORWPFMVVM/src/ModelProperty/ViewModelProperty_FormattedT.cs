using System;

namespace PRIRONOR.WPF.MVVM.ModelProperty
{
    /// <summary>
    /// A settable view-model property that also carries a display format string. Consumers can
    /// watch that string through FormatChanged.
    /// </summary>
    public class FormattedViewModelProperty<T> : ViewModelProperty<T>
    {
        public FormattedViewModelProperty(ViewModelPropertyOptions options = ViewModelPropertyOptions.TrackChanges)
            : base(options) { }

        public FormattedViewModelProperty(T initialValue, ViewModelPropertyOptions options = ViewModelPropertyOptions.TrackChanges)
            : base(initialValue, options) { }


        /// <summary>
        /// Raised when format string changes (IWeakEventListener is supported).
        /// See http://msdn.microsoft.com/en-us/library/system.windows.weakeventmanager.aspx for more details.
        /// </summary>
        public event EventHandler FormatChanged
        {
            // Handlers are stored in a weak event source, so subscribing does not by itself keep a
            // listener alive.
            add
            {
                _formatStringChangedEventSource.Subscribe(value);
            }
            remove
            {
                _formatStringChangedEventSource.Unsubscribe(value);
            }
        }

        /// <summary>
        /// Gets or sets a string that specifies how this property should be formatted.
        /// </summary>
        public string FormatString
        {
            get { return _formatString; }
            set
            {
                // Assigning the current value again returns early, so neither the PropertyChanged
                // event nor the FormatChanged event is raised.
                if (value == _formatString)
                {
                    return;
                }
                _formatString = value;
                // PropertyChanged is raised first, followed by the dedicated FormatChanged event,
                // and both are raised on every real change.
                RaisePropertyChanged("FormatString");
                _formatStringChangedEventSource.Raise(this, new EventArgs());
            }
        }

        private readonly EventHandlerWeakEventSource _formatStringChangedEventSource = new EventHandlerWeakEventSource();
        /// <summary>
        /// The format starts as an empty string, not null. A first assignment of null therefore
        /// counts as a change and raises both events.
        /// </summary>
        private string _formatString = "";
    }

    /// <summary>
    /// This is the read-only counterpart. The value comes from a function or a constant, but
    /// FormatString stays settable and behaves exactly as in FormattedViewModelProperty.
    /// </summary>
    public class FormattedReadOnlyViewModelProperty<T> : ReadOnlyViewModelProperty<T>
    {
        public FormattedReadOnlyViewModelProperty(Func<T> valueFunc): base(valueFunc) { }

        public FormattedReadOnlyViewModelProperty(T constantValue): base(constantValue) { }


        /// <summary>
        /// Raised when format string changes (IWeakEventListener is supported).
        /// See http://msdn.microsoft.com/en-us/library/system.windows.weakeventmanager.aspx for more details.
        /// </summary>
        public event EventHandler FormatChanged
        {
            add
            {
                _formatStringChangedEventSource.Subscribe(value);
            }
            remove
            {
                _formatStringChangedEventSource.Unsubscribe(value);
            }
        }

        /// <summary>
        /// Gets or sets a string that specifies how this property should be formatted.
        /// </summary>
        public string FormatString
        {
            get { return _formatString; }
            set
            {
                // An equal value is ignored, which avoids redundant notifications.
                if (value == _formatString)
                {
                    return;
                }
                _formatString = value;
                RaisePropertyChanged("FormatString");
                _formatStringChangedEventSource.Raise(this, new EventArgs());
            }
        }

        private readonly EventHandlerWeakEventSource _formatStringChangedEventSource = new EventHandlerWeakEventSource();
        /// <summary>
        /// The initial format is an empty string, not null.
        /// </summary>
        private string _formatString = "";
    }
}
