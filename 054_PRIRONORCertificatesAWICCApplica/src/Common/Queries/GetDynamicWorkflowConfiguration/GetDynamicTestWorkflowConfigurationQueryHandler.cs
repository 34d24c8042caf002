/*
 * Decides which dynamic test steps the workflow shows by combining the test plan matrix settings
 * for a conveyor lane with the settings of the article under test. MediatR routes a
 * GetDynamicTestWorkflowConfigurationQuery to Handle. Handle reads the conveyor configuration
 * first and the article read model second, one await after the other, and folds both into a
 * DynamicTestWorkflowConfigurationDto. Reproducibility and repeatability follow the conveyor
 * configuration alone, while eccentricity needs both sources to agree.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;

using System;
using System.Threading;
using System.Threading.Tasks;


namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetDynamicWorkflowConfiguration
{
    /// <summary>
    /// Flags returned to the caller, where each true value means the matching dynamic test step is
    /// shown.
    /// </summary>
    public class DynamicTestWorkflowConfigurationDto
    {
        public bool ShowDynamicReproducibility { get; set; }

        public bool ShowDynamicRepeatability { get; set; }

        public bool ShowDynamicEccentricity { get; set; }
    }

    public class GetDynamicTestWorkflowConfigurationQueryHandler : IRequestHandler<GetDynamicTestWorkflowConfigurationQuery, DynamicTestWorkflowConfigurationDto>
    {
        private IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;
        private IDynamicTestLoadReadModelRepository _dynamicTestLoadReadModelRepository;

        public GetDynamicTestWorkflowConfigurationQueryHandler(
            IMethodSelectionReadModelRepository methodSelectionReadModelRepository,
            IDynamicTestLoadReadModelRepository dynamicTestLoadReadModelRepository)
        {
            // Both repositories are required, so a missing one fails at construction rather than
            // on the first query.
            _methodSelectionReadModelRepository = methodSelectionReadModelRepository 
                                               ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));

            _dynamicTestLoadReadModelRepository = dynamicTestLoadReadModelRepository
                                               ?? throw new ArgumentNullException(nameof(dynamicTestLoadReadModelRepository )); 
        }

        public async Task<DynamicTestWorkflowConfigurationDto>
            Handle(GetDynamicTestWorkflowConfigurationQuery request, CancellationToken cancellationToken)
        {
            if (request is null)
                throw new ArgumentNullException(nameof(request));

            // The test plan matrix configuration is selected by both the conveyor number and the
            // lane number from the request.
            var conveyorConfigurationReadModel = await _methodSelectionReadModelRepository.
                                                GetTestPlanMatrixConveyorConfigurationAsync(
                                                    request.ConveyorNumber, 
                                                    request.LaneNumber, 
                                                    cancellationToken)
                                                .ConfigureAwait(false);
            
            var articleReadModel = await _dynamicTestLoadReadModelRepository.
                                         GetArticleReadModelAsync(
                                            request.ArticleId, 
                                            cancellationToken)
                                         .ConfigureAwait(false);

            // Eccentricity is shown only when the article requires eccentricity calibration and
            // the conveyor configuration also enables it. For example, an article that requires it
            // on a lane with eccentricity disabled yields false.
            return new DynamicTestWorkflowConfigurationDto
            {
                ShowDynamicReproducibility = conveyorConfigurationReadModel.
                                             ConfigureDynamicReproducibility,

                ShowDynamicEccentricity = articleReadModel.RequiresEccentricityCalibration &&
                                          conveyorConfigurationReadModel.ConfigureDynamicEccentricity,

                ShowDynamicRepeatability = conveyorConfigurationReadModel.
                                           ConfigureDynamicRepeatability
            };

        }
    }
}
