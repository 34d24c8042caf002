/*
 * Adds a test load, in the device's unit of measure, to the DKD test view model, and keeps a set
 * of suggested default weights matched to it. Every change to the load goes through
 * TestLoadUpdated, which stores the load and recomputes the suggestions. Once values have been
 * entered, a change is applied only after the user confirms it. RefreshWeights recomputes the
 * suggestions from the stored load, for example when the run screen is entered again.
 */
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.ViewModels
{
    public abstract class DkdBaseTestWithTestLoadViewModel : DkdBaseTestViewModel
    {
        private IWeightUnitConversion _weightUnitConversion;
        /// <summary>
        /// The conversion service is resolved from the proxy on first use and then cached for later
        /// calls.
        /// </summary>
        protected IWeightUnitConversion WeightUnitConversion => _weightUnitConversion ?? (_weightUnitConversion = Proxy.Current.Get<IWeightUnitConversion>());

        public readonly DefaultWeightsForTestLoadViewModel DefaultWeightsForTestLoad;

        protected DkdBaseTestWithTestLoadViewModel(BaseTestRunViewModel<IDkdCertificate> baseViewModel, int position)
            : base(baseViewModel, position)
        {
            // The weight suggestions are created before the unit is set, and the unit is taken
            // from the certificate's device.
            DefaultWeightsForTestLoad = new DefaultWeightsForTestLoadViewModel(this);
            UnitOfMeasure = CurrentCertificate.Device.UnitOfMeasure;
        }

        public override void Restore()
        {
            base.Restore();
            // Runs after the base restore so the stored load regenerates the weight suggestions
            // from the restored certificate state.
            TestLoadUpdated(_testLoad);
        }

        public virtual bool ValuesEntered { get; set; }

        private string _unitOfMeasure;

        public string UnitOfMeasure
        {
            get { return _unitOfMeasure; }
            set
            {
                _unitOfMeasure = value;
                RaisePropertyChanged(() => UnitOfMeasure);
            }
        }

		private double _testLoad;
		/// <summary>
		/// Gets/Sets the test load.
		/// </summary>
		public double TestLoad
		{
            get { return _testLoad;}
            // With values already entered, the new load is applied only inside the confirmation
            // callback; without confirmation the old load stays.
            set
            {
                if (ValuesEntered)
                    ScreenEventManager.RaiseVerifyChange(Translations["VerifyTestLoadChange"],
                        () => TestLoadUpdated(value));
                else
                    TestLoadUpdated(value);
            }
        }

        private bool _testLoadEnabled;

        public bool TestLoadEnabled
        {
            // The stored flag alone is not enough: the load can be edited only when editing is
            // also enabled.
            get => _testLoadEnabled && IsEditingEnabled;
            set
            {
                _testLoadEnabled = value;
                RaisePropertyChanged(() => TestLoadEnabled);
            }
        }

        protected virtual void TestLoadUpdated(double value)
        {
            _testLoad = value;
            // The load is always converted from the device unit to grams, the unit the weight
            // selection reads, before weights are suggested, e.g. 0.5 kg becomes 500 g.
            DefaultWeightsForTestLoad.UpdateDefaultWeights(WeightUnitConversion.Convert(_testLoad, UnitOfMeasure, WeightUnit.g), CurrentCertificate.SelectedWeights, CurrentCertificate.UseCmv);
        }

        /// <summary>
        /// Unlike TestLoadUpdated, this keeps the current load and only recomputes the suggestions.
        /// </summary>
        public void RefreshWeights()
        {
            DefaultWeightsForTestLoad.UpdateDefaultWeights(WeightUnitConversion.Convert(_testLoad, UnitOfMeasure, WeightUnit.g), CurrentCertificate.SelectedWeights, CurrentCertificate.UseCmv);
        }
    }
}
