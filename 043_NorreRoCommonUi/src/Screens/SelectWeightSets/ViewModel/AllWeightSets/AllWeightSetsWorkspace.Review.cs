using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.AllWeightSets
{
    public partial class AllWeightSetsWorkspace
    {
        /// <summary>
        /// Loads every available weight set once, then has the initial selection reviewed; a
        /// failed query shows its errors as the workspace's notifications.
        /// </summary>
        public override async Task Initialize(CancellationToken cancellationToken)
        {
            if (_initialized)
            {
                return;
            }

            _initialized = true;
            var result = await _courier.Send(new GetAvailableWeightSetsQuery(), cancellationToken).ConfigureAwait(true);
            RegisterNotifiedResult(result.Bind(PopulateWeightSets));
            FilterWeightSets();
            await Review().ConfigureAwait(true);
        }

        /// <summary>
        /// Asks for the opinions on the current selection and shows them on the weight sets.
        /// </summary>
        private async Task Review()
        {
            var result = await _courier.Send(new GetSelectionBasedOpinionsQuery { SelectedWeightSets = SelectedWeightSets }, CancellationToken.None)
                .ConfigureAwait(true);
            RegisterNotifiedResult(result.Bind(ApplyReviewedWeightSets));
        }
    }
}
