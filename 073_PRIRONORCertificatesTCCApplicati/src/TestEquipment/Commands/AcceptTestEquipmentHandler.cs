/*
 * Handles the accept-test-equipment command by returning the result of
 * ValidationStateBuilder.Pure() as an already completed task. It does not read the request and
 * changes no state.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.Titrators.Equipment.Commands;
using NorreRo.Common.Application.Titrators.Equipment.Dtos;
using NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.TCC.Application.TestEquipment.Commands
{
    public class AcceptTestEquipmentHandler : IRequestHandler<AcceptTestEquipmentCommand, Result<Unit, IValidationState>>
    {
        public AcceptTestEquipmentHandler()
        {
        }

        public Task<Result<Unit, IValidationState>> Handle(AcceptTestEquipmentCommand request, CancellationToken cancellationToken)
        {
            // ToCompletedTask wraps the synchronous result so no await is needed to meet MediatR's
            // Task signature, and the cancellation token is never consulted.
            return ValidationStateBuilder.Pure().ToCompletedTask();
        }
    }
}
