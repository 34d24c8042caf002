using System;

namespace PRIRONOR.WPF.MVVM.ModelProperty
{
    /// <summary>
    /// Flags: values are powers of two so they can be combined.
    /// </summary>
    [Flags]
    public enum ViewModelPropertyOptions : int
    {
        None = 0,
        TrackChanges = 1,

        /// <summary>
        /// Change tracking, and the Value setter raises PropertyChanged for an equal value too, so
        /// the view shows the stored value again (as a numeric field reformats an edit).
        /// </summary>
        NotifyOnTargetUpdated = 2 | TrackChanges,

        /// <summary>
        /// The options a property gets when none are given.
        /// </summary>
        Default = TrackChanges,

        /// <summary>
        /// Names of another version for what every property already does: a value set from the view
        /// raises BeforeChange first (listeners see it before it is stored and may veto it), and a
        /// validator that halts notifications on its own errors (ViewModelPropertyEx) shows only
        /// those errors first.
        /// </summary>
        RaisePreviewChange = Default,

        OnlyErrorsAsFirstValidation = Default,

        /// <summary>
        /// Names of another version for change tracking on or off.
        /// </summary>
        WithChangeTracking = TrackChanges,

        Untracked = None,

        DoNotTrack = None,

        /// <summary> Name of another version (036's electrical component sections): untracked. </summary>
        Ignore = None,

        /// <summary>
        /// Names of another version for the states every property starts in: enabled and shown, its
        /// Value raised again whenever its validation messages change, and nothing notified for an
        /// equal value.
        /// </summary>
        Enabled = Default,

        Visible = Default,

        VALIDATION_MESSAGE_CHANGED_EVENT = Default,

        SuppressNotification = Default,

        /// <summary>
        /// Names of another version for a property the program fills (a shown value, a busy flag, a
        /// shell's header or navigation slot): it is never dirty, so its changes are not tracked.
        /// </summary>
        ReadOnly = None,

        CleanValue = None,

        InitiallyCanceled = None,

        /// <summary>
        /// Names of another version for a result the screen computes again (never dirty).
        /// </summary>
        NEEDS_REBUILD = None,

        /// <summary>
        /// Names of another version for a property whose Value is raised again for an equal value
        /// too, so the view shows it anew (values refreshed from a device or re-published).
        /// </summary>
        NotifyAllChanges = NotifyOnTargetUpdated,

        Republish = NotifyOnTargetUpdated,

        AutoRefresh = NotifyOnTargetUpdated,

        RaisePropertyChanged = NotifyOnTargetUpdated,

        NotifyPropertyChanged = NotifyOnTargetUpdated,

        /// <summary>
        /// Names of another version for what every tracked property already does: its changes are
        /// tracked for IsDirty and raised to its listeners, and its validators (with their
        /// translated messages) run on each change; whether a value is required or may be null is
        /// the business of the validators attached, not of the options.
        /// </summary>
        DeclareForIsDirty = Default,

        LogChanges = Default,

        Monitored = Default,

        UserEntered = Default,

        SetOnlyFromConsumer = Default,

        CrudOperation = Default,

        DatabaseOptions = Default,

        AutoModified = Default,

        RaiseOnChange = Default,

        OnChange = Default,

        RaisableValueChanged = Default,

        NotifyOnModelChange = Default,

        NotifyModelChanged = Default,

        DispatchChanges = Default,

        Instantly = Default,

        AfterChangeReasonOnly = Default,

        Bindable = Default,

        Hub = Default,

        Shared = Default,

        Initialize = Default,

        AllowAlways = Default,

        AutoClearValidationErrorOnChange = Default,

        ShowTranslatedErrors = Default,

        ValidateOnChange = Default,

        ValidateOnlyOnAfterChange = Default,

        LiveValidation = Default,

        Validable = Default,

        HasValidation = Default,

        NoValidation = Default,

        SkipValidation = Default,

        Mandatory = Default,

        IsRequired = Default,

        Required = Default,

        NotNullable = Default,

        Nullable = Default,
    }
}
