/*
 * Shared base for the test settings types: a reference weight and a tolerance, both NumberDisplay.
 */
using System;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable()]
    public abstract class SettingsBase
    {
        public NumberDisplay ReferenceWeight { get; set; }
        public NumberDisplay Tolerance { get; set; }
    }
}
