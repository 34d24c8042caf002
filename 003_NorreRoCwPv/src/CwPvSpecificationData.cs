using PRIRONOR.Certificates.Common.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace NorreRo.CwPv
{
    /// <summary>
    /// Represents additional data that is used for calibrating 
    /// Custom Weight Pass-Verification devices (Basically everything not directly translatable to the Device Data)
    /// </summary>
    [Serializable]
    public class CwPvSpecificationData : WeighingSpecificationData
    {
        #region Version

        /// <summary>
        /// Fixed version string for this specification data shape.
        /// </summary>
        public override string Version
        {
            get { return "1.0.0.0"; }
        }

        #endregion

        #region IValidatable

        /// <summary>
        /// Intentionally empty: moving to the next screen calls this, so no checks are made for
        /// this specification.
        /// </summary>
        public override void VerifyChanges(INotifyPropertyChanged viewModel)
        {
        }

        #endregion

        /// <summary>
        /// Represents a readability for calibration
        /// </summary>
        public double? StaticTestReadability { get; set; }

        #region Header


        /// <summary>
        /// Contact details shown in the certificate header.
        /// </summary>
        public string ContactName { get; set; }
        public string ContactEmail { get; set; }
        public string ContactPhone { get; set; }

        #endregion

        #region Linearity Specifications

        /// <summary>
        /// Represents all the linearity specifications
        /// </summary>
        public List<LinearityTestSpecifications> LinearitySpecs = new List<LinearityTestSpecifications>();

        /// <summary>
        /// Contains the values calibrators specified in a calibration request
        /// </summary>
        public class LinearityTestSpecifications
        {
            /// <summary>
            /// Null means no load was specified.
            /// </summary>
            public double? TestLoad { get; set; }
        }

        #endregion

        #region StaticCornerLoadSpecifications Specifications

        /// <summary>
        /// Represents all static corner load test specifications
        /// </summary>
        public List<StaticCornerLoadTestSpecifications> StaticCornerLoadSpecs = new List<StaticCornerLoadTestSpecifications>();

        /// <summary>
        /// Contains the values calibrators specified in a calibration request
        /// </summary>
        public class StaticCornerLoadTestSpecifications
        {
            public double? TestLoad { get; set; }
        }

        #endregion

        #region DynamicWeighting Specifications

        /// <summary>
        /// Represents all dynamic weight test specifications
        /// </summary>
        public List<DynamicWeightTestSpecifications> DynamicWeightSpecs = new List<DynamicWeightTestSpecifications>();

        /// <summary>
        /// Contains the values calibrators specified in a calibration request
        /// </summary>
        public class DynamicWeightTestSpecifications
        {
            public double? TestLoad { get; set; }

            public string Product { get; set; }

            public string ProductNumber { get; set; }

            /// <summary>
            /// Nullable like the other values, so an unset entry stays distinct from zero.
            /// </summary>
            public double? Speed { get; set; }

            /// <summary>
            /// Declared as double, not int, so any count value is stored as a double.
            /// </summary>
            public double? NumberOfWeighings { get; set; }
        }

        #endregion
    }
}
