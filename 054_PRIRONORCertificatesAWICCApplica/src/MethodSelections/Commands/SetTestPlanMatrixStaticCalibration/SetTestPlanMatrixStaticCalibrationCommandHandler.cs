/*
 * Handles the command that sets a static calibration value for one conveyor and lane in the test
 * plan matrix: it loads the method selection, changes its matrix in place, saves it, and reduces
 * the outcome to a Unit result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using CSharpFunctionalExtensions;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetTestPlanMatrixStaticCalibration
{
    public class SetTestPlanMatrixStaticCalibrationCommandHandler: IRequestHandler<SetTestPlanMatrixStaticCalibrationCommand, Result<Unit, IValidationState>>
    {
        IMethodSelectionRepository _methodSelectionRepository;

        public SetTestPlanMatrixStaticCalibrationCommandHandler(IMethodSelectionRepository methodSelectionRepository)
        {
            _methodSelectionRepository =
                methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
        }

        /// <summary>
        /// GetAsync takes only the token, so the whole selection is loaded; if loading fails, Tap
        /// and Check are skipped and that failure is returned, and a failed save likewise takes the
        /// place of success.
        /// </summary>
        public Task<Result<Unit, IValidationState>> Handle(SetTestPlanMatrixStaticCalibrationCommand request,
            CancellationToken cancellationToken) =>
            _methodSelectionRepository.GetAsync(cancellationToken)
                .Tap(method =>
                    method.TestPlanMatrix.Value.SetStaticConfiguration(request.ConveyorNumber, request.LaneNumber, request.Value))
                .Check(method =>
                    _methodSelectionRepository.AddOrUpdateAsync(method, cancellationToken))
                .AsUnit();
    }
}
