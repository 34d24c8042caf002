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
        /// The options a property gets when none are given.
        /// </summary>
        Default = TrackChanges,
    }
}
