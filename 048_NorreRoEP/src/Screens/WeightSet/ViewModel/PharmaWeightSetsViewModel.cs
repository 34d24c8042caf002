/*
 * Weight-set selection view model for pharma certificates. It reuses the SelectWeightSetsViewModel
 * base and overrides only how the CMV setting is evaluated. The chosen weight sets are sent in a
 * pharma CMV configuration query through the request courier, and the result is registered on the
 * base's UseCmv field.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.CommonUi.Screens.SelectWeightSets;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.WeightSet;
using NorreRo.Engine.Services;

namespace NorreRo.EP.Screens.WeightSet.ViewModel
{
    public class PharmaWeightSetsViewModel : SelectWeightSetsViewModel
    {
        /// <summary>
        /// Same courier instance that is handed to the base constructor, kept here so the override
        /// can send its own query.
        /// </summary>
        private readonly IRequestCourier _courier;

        public PharmaWeightSetsViewModel(ILogger logger,
            IRequestCourier requestCourier, 
            IWeightSetStoreService weightSetStoreService,
            IAllWeightSetWorkspaceFactory allWeightSetWorkspaceFactory,
            IVisualizationService visualizationService,
            IWeightSetModelFactory weightSetModelFactory,
            SelectWeightSetValidationTranslations validationTranslations)
            : base(logger, requestCourier, weightSetStoreService, allWeightSetWorkspaceFactory, visualizationService, weightSetModelFactory, validationTranslations)
        {
            _courier = requestCourier ?? throw new System.ArgumentNullException(nameof(requestCourier));
        }

        /// <summary>
        /// The base calls this with the weight sets to evaluate. It completes once the query result
        /// has been registered on UseCmv.
        /// </summary>
        protected override async Task EvaluateCmv(IReadOnlyCollection<WeightSetDto> weightSets, CancellationToken cancellationToken)
        {
            // Finally runs on both success and failure, so UseCmv always receives the outcome,
            // with x.UseCmv selecting the value on success. ConfigureAwait(true) resumes on the
            // captured context before the field is updated.
            await _courier.Send(new GetPharmaCmvConfigurationQuery() {WeightSets = weightSets}, 
                    cancellationToken)
                .Finally(result => UseCmv.RegisterValidatedResult(result, x => x.UseCmv))
                .ConfigureAwait(true);
        }
    }
}
