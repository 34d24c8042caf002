/*
 * Extends the repeatability test view model with a second standard deviation taken from only the
 * first manufacturer-defined number of readings, and offers that value for result comparison. The
 * reading-count list starts at the manufacturer count, and only Euramet certificates let the user
 * change it. Choosing a different count there turns on ShowEurametSd. Tolerance updates from the
 * base load handling are mirrored into a readability value that keeps its own format string.
 * Storing writes the manufacturer deviation into either the as-found or the as-left field of a
 * ManufacturerRepeatabilityTest.
 */
using FluentValidation;
using VALTEMEX.WPF.Core.DataModels;
using CommonServiceLocator;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Models;
using System.Linq;
using Extensions = PRIRONOR.Certificates.Common.Utils.Extensions;

namespace NorreRo.Dkd.ViewModels.Tests
{
    public class ManufacturerRepeatabilityTestViewModel : RepeatabilityTestViewModel
    {
        #region Members

        private bool _showEurametSd;

        private double _manufacturerStandardDeviation;

        private double _toleranceReadability;

        private string _toleranceFormatString;

        #endregion Members

        #region Constructors

        public ManufacturerRepeatabilityTestViewModel(BaseTestRunViewModel<IDkdCertificate> baseViewModel, int position, TestLoad testLoad) : base(baseViewModel, position, testLoad)
        {
            // Outside Euramet the count stays fixed at the manufacturer value that
            // UpdateNumberOfReadingsList selects.
            NumberOfReadingsEnabled = IsEuramet;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Falls back to 3 when the device has no repeatability settings; this value is also the
        /// lowest entry in the reading-count list.
        /// </summary>
        public int NumberOfManufacturerReadings => CurrentCertificate.Device.RepeatabilitySettings?.Points ?? 3;

        public bool ShowEurametSd
        {
            get { return _showEurametSd; }
            set
            {
                _showEurametSd = value;
                RaisePropertyChanged(() => ShowEurametSd);
            }
        }

        public double ManufacturerStandardDeviation
        {
            get { return _manufacturerStandardDeviation; }
            set
            {
                _manufacturerStandardDeviation = value;
                RaisePropertyChanged(() => ManufacturerStandardDeviation);
            }
        }

        public double ToleranceReadability
        {
            get { return _toleranceReadability; }
            set
            {
                _toleranceReadability = value;
                RaisePropertyChanged(() => ToleranceReadability);
                // Regenerating the format here keeps ToleranceFormatString in step with every
                // readability change.
                ToleranceFormatString = ToleranceReadability.GetFullFormatString();
            }
        }

        public string ToleranceFormatString
        {
            get { return _toleranceFormatString; }
            set
            {
                _toleranceFormatString = value;
                RaisePropertyChanged(() => ToleranceFormatString);
            }
        }

        #endregion Properties

        #region Methods

        protected override void TestLoadUpdated(double value)
        {
            base.TestLoadUpdated(value);
            // A missing tolerance becomes 0, so the readability and its format string are still
            // refreshed.
            ToleranceReadability = Tolerance ?? 0D;
        }

        protected override void UpdateReadings()
        {
            base.UpdateReadings();
            // True only for Euramet when the chosen count differs from the manufacturer count,
            // e.g. 5 readings against a manufacturer count of 3.
            ShowEurametSd = IsEuramet && NumberOfReadings != NumberOfManufacturerReadings;
        }

        protected override void UpdateNumberOfReadingsList(double loadInKg)
        {
            NumberOfReadingsList.Clear();
            // With a manufacturer count of 3 the list holds 3 through 10; a count above 10 leaves
            // the list empty.
            for (var i = NumberOfManufacturerReadings; i <= 10; i++)
            {
                NumberOfReadingsList.Add(i);
            }
            // Each rebuild resets the selection to the manufacturer count, dropping any earlier
            // choice.
            NumberOfReadings = NumberOfManufacturerReadings;
        }

        /// <summary>
        /// Rounded to the same digit count as the displayed deviation before it is compared.
        /// </summary>
        protected override double StandardDeviationResultCompare => ManufacturerStandardDeviation.RoundTo(StandardDeviationNumberDecimalDigits);

        protected override void UpdateStandardDeviation()
        {
            // Keeps only readings whose index is below the manufacturer count, so with 5 readings
            // and a count of 3 only the first three deviations are used. It runs before the base
            // update, so the value is current when that update runs.
            ManufacturerStandardDeviation = Calculations.GetStandardDeviation(Readings.Where((x, i) => i < NumberOfManufacturerReadings).Select(x => x.Deviation).ToList());

            base.UpdateStandardDeviation();
        }

        public override void StoreTestValues(RepeatabilityTest test)
        {
            base.StoreTestValues(test);
            if (test is ManufacturerRepeatabilityTest mTest)
            {
                // The parent run's stored option picks the as-found or the as-left field, and both
                // use the standard-deviation format.
                if (BaseViewModel.StoredOption == Options.AsFound)
                {
                    mTest.AsFoundManufacturerSd = (NumberDisplay)ManufacturerStandardDeviation;
                    mTest.AsFoundManufacturerSd.Format = StandardDeviationFormatString;
                }
                else
                {
                    mTest.AsLeftManufacturerSd = (NumberDisplay)ManufacturerStandardDeviation;
                    mTest.AsLeftManufacturerSd.Format = StandardDeviationFormatString;
                }
            }
        }

        #endregion Methods
    }
}
