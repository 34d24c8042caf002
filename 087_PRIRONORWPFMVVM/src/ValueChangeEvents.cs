using System;

namespace PRIRONOR.WPF.MVVM
{
    [Flags]
    public enum ValueChangeEvents : int
    {
        None = 0,

        /// <summary>
        /// Powers of two so the flags can be combined; All = 1|2|4 = 7.
        /// </summary>
        BeforeChange = 1,

        AfterChange = 2,

        ElementChange = 4,

        All = 7,

        /// <summary>
        /// PropertyChanged of Value is raised for the view whatever the other flags are; SetValue
        /// always stores the value and raises it, even when it is unchanged.
        /// </summary>
        ForceTargetProperty = 8,

        /// <summary>
        /// The events of a value committed from the view: AfterChange and ElementChange, no
        /// BeforeChange.
        /// </summary>
        TargetPropertyChanged = AfterChange | ElementChange,

        /// <summary>
        /// The value is stored as given; SetValue never passes it through the converter of the
        /// untyped IViewModelProperty.Value.
        /// </summary>
        RemoveImplicitConverter = 16,

        /// <summary>
        /// The events of a value the program writes back (a validated result, a reloaded value):
        /// none, so the handlers that wrote it do not run again.
        /// </summary>
        Default = None,

        /// <summary>
        /// Names the callers of another version use for the same events: the before-change handlers
        /// may change (or veto) the value, the after-change handlers see the value changed, and the
        /// element change reaches the models that validate their elements.
        /// </summary>
        ValueChanger = BeforeChange,

        ValueChanged = AfterChange,

        Validation = ElementChange,

        /// <summary>
        /// The dirty-status events (IsDirty) are raised by every SetValue, so they need no flag.
        /// </summary>
        IsChangedChanged = None,

        /// <summary>
        /// A value loaded from the store: its listeners hear of it afterwards; no before-change
        /// handler can veto it.
        /// </summary>
        Load = AfterChange,

        /// <summary>
        /// A value put back as stored: the view is told to show it again, whether or not it changed.
        /// </summary>
        Revert = ForceTargetProperty,

        LoadingFromDataStore = Load,

        /// <summary>
        /// A value the model (the program, not the view) sets: its listeners hear of it afterwards;
        /// no before-change handler can veto it.
        /// </summary>
        ModelChanged = AfterChange,

        Programmatic = AfterChange,

        System = AfterChange,

        /// <summary>
        /// PropertyChanged of Value for the view.
        /// </summary>
        PropertyChanged = ForceTargetProperty,

        SetValueCalled = ForceTargetProperty,

        /// <summary>
        /// A value shown as given (results, flags a screen fills in): no change event.
        /// </summary>
        EMPTY = None,

        NoEvents = None,

        SuppressEvents = None,

        Silent = None,

        /// <summary>
        /// Only the view is told to show the value.
        /// </summary>
        ValueToView = ForceTargetProperty,

        UiOnly = ForceTargetProperty,

        BeforeValueChange = BeforeChange,

        AfterValueChange = AfterChange,

        Changed = AfterChange,

        RaiseEvents = All,

        /// <summary>
        /// The event whose handlers may cancel the change (BeforeChangeEventArgs.CancelChange).
        /// </summary>
        Cancel = BeforeChange,

        /// <summary>
        /// Names of another version for a value the program sets (a validated result, a machine
        /// reading, a value dispatched or filled in by an internal process): its listeners hear of
        /// it afterwards.
        /// </summary>
        ValueController = AfterChange,

        ValueMachineChange = AfterChange,

        HardwareChange = AfterChange,

        FromInternalProcess = AfterChange,

        DispatchWhenValueChanged = AfterChange,

        /// <summary>
        /// Names of another version for a value that is to be validated again (its element change).
        /// </summary>
        TriggerValidation = ElementChange,

        ValueStateValidationManual = ElementChange,

        /// <summary>
        /// Names of another version for a value committed from the view when it leaves the field:
        /// the events of TargetPropertyChanged.
        /// </summary>
        LostFocus = TargetPropertyChanged,

        OnFocusLost = TargetPropertyChanged,

        AfterLostFocus = TargetPropertyChanged,

        OnlyWhenFocused = TargetPropertyChanged,

        /// <summary>
        /// Names of another version for a change the operator makes or whose handlers must run: all
        /// events.
        /// </summary>
        UserAction = All,

        HandleChanges = All,

        /// <summary>
        /// The view is told to show the value set (as SetValueCalled).
        /// </summary>
        SetValue = SetValueCalled,

        /// <summary>
        /// Names of another version for no event: the dirty status is kept by every SetValue, so
        /// logging the change needs no flag either.
        /// </summary>
        DontTrigger = None,

        LogChanges = None
    }
}
