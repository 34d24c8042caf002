/*
 * Linearity settings: the base reference weight and tolerance plus a maximum capacity, an
 * increment value and an Absolute flag.
 */
using System;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable()]
    public class LinearitySettings : SettingsBase
    {
        public NumberDisplay MaxCap { get; set; }

        /// <summary>
        /// Linear increments
        /// </summary>
        public NumberDisplay Incerement { get; set; }

        public bool Absolute { get; set; }
    }
}
