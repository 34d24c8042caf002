using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetDynamicReproducibilityTestPlanMatrix
{
    /// <summary>
    /// Switches the dynamic reproducibility configuration in the test plan matrix of the stored
    /// selection and saves it.
    /// </summary>
    public class SetDynamicReproducibilityTestPlanMatrixCommandHandler : IRequestHandler<SetDynamicReproducibilityTestPlanMatrixCommand, Result<Unit, IValidationState>>
    {
        private IMethodSelectionRepository _methodSelectionRepository;

        public SetDynamicReproducibilityTestPlanMatrixCommandHandler(IMethodSelectionRepository methodSelectionRepository)
        {
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
        }

        /// <summary>
        /// Unlike the other handlers, a null request is not checked here and fails only when the
        /// Tap runs.
        /// </summary>
        public Task<Result<Unit, IValidationState>> Handle(SetDynamicReproducibilityTestPlanMatrixCommand request, CancellationToken cancellationToken)
        {
            // Tap cannot fail the chain, so the save always follows a successful load;
            // TestPlanMatrix.Value must be present or the call throws.
            return _methodSelectionRepository.GetAsync(cancellationToken)
                .Tap(method => method.TestPlanMatrix.Value.SetDynamicReproducibilityConfiguration(request.ConfigureDynamicReproducibility))
                .Check(method => _methodSelectionRepository.AddOrUpdateAsync(method, cancellationToken, true, false))
                .AsUnit();
        }
    }
}
