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
        /// The events a plain assignment of Value raises.
        /// </summary>
        Default = All
    }
}
