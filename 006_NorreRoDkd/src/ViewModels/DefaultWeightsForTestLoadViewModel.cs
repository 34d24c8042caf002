/*
 * Builds the list of weights shown for a test load. It asks an IWeightSelection, obtained through
 * Proxy.Current, to pick weight sets for the load and flattens every detail of each chosen set
 * into a WeightDetailViewModel. Translations come from the parent test view model.
 */
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using System.Collections.Generic;
using System.Linq;


namespace NorreRo.Dkd.ViewModels
{
    public class DefaultWeightsForTestLoadViewModel : BaseViewModel
    {
        private readonly DkdBaseTestViewModel _parentViewModel;

        public DefaultWeightsForTestLoadViewModel(DkdBaseTestViewModel parent)
        {
            _parentViewModel = parent;
            WeightSelector = Proxy.Current.Get<IWeightSelection>();
        }

        public TranslationDictionary Translations
        {
            get
            {
                return _parentViewModel.Translations;
            }
        }

        public bool HasWeights
        {
            get
            {
                // This is false until UpdateDefaultWeights first runs, because the field starts
                // null, and also when nothing was selected.
                return WeightsSelectedForTest != null && WeightsSelectedForTest.Any();
            }
        }

        public void UpdateDefaultWeights(double testLoad, IList<WeightEquipment> selectedWeights, bool useCmv)
        {
            var weightsSelectedForTest = WeightSelector.SelectAppropriateWeightSets(selectedWeights, testLoad, useCmv);

            // Each detail is paired with its owning equipment, so two sets holding three and two
            // details give five rows, ordered largest Nominal first.
            WeightsSelectedForTest = weightsSelectedForTest.SelectMany(weightEquipment => weightEquipment.Details,
                    (weightEquipment, detail) => new { WeightEquipment = weightEquipment, Detail = detail })
              .Select(x => new WeightDetailViewModel(x.Detail, x.WeightEquipment)).OrderByDescending(x => x.Nominal).ToList();

            // HasWeights has no setter, so its change is raised here by hand after the list setter
            // has raised its own.
            RaisePropertyChanged(() => HasWeights);
        }

        public IWeightSelection WeightSelector { get; protected set; }

        public IList<WeightDetailViewModel> WeightsSelectedForTest
        {
            get
            {
                return _weightsSelectedForTest;
            }
            set
            {
                _weightsSelectedForTest = value;
                RaisePropertyChanged(() => WeightsSelectedForTest);
            }
        }

        private IList<WeightDetailViewModel> _weightsSelectedForTest;
    }
}
