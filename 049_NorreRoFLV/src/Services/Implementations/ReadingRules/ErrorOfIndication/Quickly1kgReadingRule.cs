/*
 * Switches an increasing error-of-indication reading taken at 1 kg to the EEqualD method. This
 * happens only when the test uses the Quickly method and Extra1kgRulePointsProvider accepts the
 * certificate. Apply sets the method only for applicable readings. IsRuleApplied reports whether
 * that has happened. Remove restores the test's own method.
 */
using NorreRo.FLV.Services.Implementations.ErrorOfIndication;
using NorreRo.FLV.ViewModels.Tests;
using System;

using static PRIRONOR.Certificates.Common.Utils.Extensions;
using static PRIRONOR.Certificates.FLV.Models.FlvTestMethod;

namespace NorreRo.FLV.Services.Implementations.ReadingRules.ErrorOfIndication
{
    internal class Quickly1kgReadingRule
        : IReadingsRule<ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel>
    {
        #region Constructor

        private readonly Extra1kgRulePointsProvider _extra1KgRulePointProvider;

        public Quickly1kgReadingRule(
            Extra1kgRulePointsProvider extra1kgRulePointProvider)
        {
            _extra1KgRulePointProvider = extra1kgRulePointProvider ?? throw new ArgumentNullException(nameof(extra1kgRulePointProvider));
        }

        #endregion

        public bool IsRuleApplicable(ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel reading)
        {
            // A null reading is never applicable, so Apply and IsRuleApplied treat it as a no-op
            // or false.
            if (reading == null)
            {
                return false;
            }

            // Position is turned zero-based here. The provider adds one back when it looks up a
            // single-range capacity.
            var pointProviderArgs = new IncreasingDecreasingPointsArgs
            {
                Certificate = reading.CurrentCertificate,
                RangePosition = reading.TestViewModel.Position - 1
            };

            // All three must hold: the certificate qualifies, the test uses the quickly method, and
            // the applied weight matches 1 kg converted to the device unit within AlmostEqual
            // tolerance.
            if(_extra1KgRulePointProvider.IsRuleApplicable(pointProviderArgs)
                && reading.TestViewModel.Method?.Value == Quickly
                && reading.WeightApplied.AlmostEqual(_extra1KgRulePointProvider.Rule1kgPointConvertedWeight))
            {
                // Rule has to be appended onto an increasing point
                return !reading.IsDecreasing;
            }
            return false;
        }

        /// <summary>
        /// A reading counts as applied only while it still qualifies and its method is already
        /// EEqualD.
        /// </summary>
        public bool IsRuleApplied(ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel reading)
            => IsRuleApplicable(reading) && reading.Method == EEqualD;

        public void Apply(ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel reading)
        {
            if(!IsRuleApplicable(reading))
            {
                return;
            }

            reading.Method = EEqualD;
        }

        public void Remove(ErrorOfIndicationTestViewModel.ErrorOfIndicationReadingViewModel reading)
        {
            if(reading == null)
            {
                return;
            }
            // The restore runs even for readings the rule never applied to. A null test method
            // clears the reading's method.
            reading.Method = reading.TestViewModel.Method?.Value;
        }
    }
}
