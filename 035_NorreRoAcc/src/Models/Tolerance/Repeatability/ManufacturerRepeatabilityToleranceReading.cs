/*
 * Extends the customer repeatability reading with a second standard deviation that covers only the
 * first N readings, where N is the device's configured repeatability point count.
 * UpdateStandardDeviation is the hub: the tolerance component gets it as a callback, and it
 * recomputes the base deviation and then the manufacturer one before refreshing the tolerance
 * result. ToRepeatabilityTest then copies the manufacturer value into the As Found or As Left
 * slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Acc.ViewModels.Tests;
using NorreRo.Core.Models;

namespace NorreRo.Acc.Models.Tolerance.Repeatability
{
    public class ManufacturerRepeatabilityToleranceReading : CustomerRepeatabilityToleranceReading
    {
        /// <summary>
        /// Configured point count, copied once at construction, so later changes to the device
        /// settings are not picked up.
        /// </summary>
        readonly int _godotRepeatabilityPoints;
        /// <summary>
        /// Supplies the current number of readings on demand; a null delegate counts as zero
        /// readings.
        /// </summary>
        private readonly Func<int> _numberOfReadings;

        public ManufacturerRepeatabilityToleranceReading(IAccCertificate certificate, TestLoad testLoad, Func<int> numberOfReadings, int testPoint) : base(certificate, testLoad, testPoint)
        {
            _numberOfReadings = numberOfReadings;
            _godotRepeatabilityPoints = certificate.Device.RepeatabilitySettings.Points;
        }

        public override bool ShowMaxDeviation { get { return false; } }
        public override bool ShowMaxDeviationResult { get { return false; } }

        public override bool ShowStandartDeviationForManufacturer
        {
            get
            {
                // True only for manufacturer tolerances whose reading count differs from the
                // configured points: 5 points with 10 readings gives true, while 5 readings gives
                // false because both deviations would then cover the same values.
                return ToleranceComponent.Type.HasFlag(ToleranceType.Manufacturer) && _godotRepeatabilityPoints != (_numberOfReadings?.Invoke() ?? 0);
            }
        }

        private double _manufacturerStandardDeviation;
        public double ManufacturerStandardDeviation
        {
            get { return _manufacturerStandardDeviation; }
            set
            {
                _manufacturerStandardDeviation = value;
                RaisePropertyChanged(() => ManufacturerStandardDeviation);
            }
        }

        public override string MaximumDeviationFormatString
        {
            // Maximum deviation is hidden here, so its format falls back to the standard deviation
            // format.
            get { return StandardDeviationFormatString; }
        }

        public override void UpdateStandardDeviation()
        {
            // Without calculations neither deviation can be computed, so the base update is
            // skipped as well.
            if (Calculations == null) return;

            base.UpdateStandardDeviation();
            // Missing deviations count as 0, and only the first configured points are used: with 5
            // points and 8 readings the last 3 are ignored, and with 3 readings all 3 are used.
            ManufacturerStandardDeviation =
                Calculations.GetStandardDeviation(GetReadings().Cast<RepeatabilityTestViewModel.ReadingItem>().Select(x => x.Deviation.GetValueOrDefault()).Take(_godotRepeatabilityPoints).ToList());

            // Runs after both values are set, so the tolerance result sees the new manufacturer
            // value.
            ToleranceComponent?.RefreshToleranceDeviationResult();
        }

        public override RepeatabilityTest CreateTest()
        {
            return new ManufacturerRepeatabilityTest();
        }

        public override RepeatabilityTest ToRepeatabilityTest(RepeatabilityTest test, IEnumerable<double> requiredAccuracies, double? smallestNetWeight)
        {
            // The cast throws unless the base returns a ManufacturerRepeatabilityTest, the type
            // CreateTest supplies.
            var mTest = (ManufacturerRepeatabilityTest)base.ToRepeatabilityTest(test, requiredAccuracies, smallestNetWeight);

            // Any option other than AsFound writes the As Left fields.
            if (CertificateOption == Options.AsFound)
            {
                mTest.AsFoundManufacturerSd = ManufacturerStandardDeviation;
                mTest.AsFoundManufacturerSd.Format = StandardDeviationFormatString;
            }
            else
            {
                mTest.AsLeftManufacturerSd = ManufacturerStandardDeviation;
                mTest.AsLeftManufacturerSd.Format = StandardDeviationFormatString;
            }

            return mTest;
        }

        protected override Tolerance.ToleranceBase InitializeToleranceComponent(IAccCertificate certificate)
        {
            // The component calls back into UpdateStandardDeviation and UpdateDeviations and reads
            // the manufacturer deviation rounded to the standard deviation readability.
            return TolepanceProvider.GetToleranceComponent(certificate, UpdateStandardDeviation, UpdateDeviations, () => ManufacturerStandardDeviation.RoundToNearest(StandardDeviationReadability), null, _testLoad, TestType.Repeatability, false, false, _testPoint);
        }
    }
}
