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
        /// The events a plain assignment of Value raises.
        /// </summary>
        Default = All
    }
}
