/*
 * Cumulative flags: One is 1, Two is 3 and Three is 7, so each level includes all lower ones.
 */
using System;

namespace NorreRo.PPM.ViewModels.Calibration
{
    [Flags]
    public enum EnabledFactors
    {
        None = 0,
        One = 1,
        Two = 2 | One,
        Three = 4 | Two
    }
}
