/*
 * Answers an initialize command with an immediate success and does no other work.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.Titrators.Equipment.Commands;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Commands
{
    /// <summary>
    /// Handles the "InitializeTestEquipmentCommand" command.
    /// </summary>
    public class InitializeTestEquipmentHandler
        : IRequestHandler<InitializeTestEquipmentCommand, Result<Unit, IValidationState>>
    {
        /// <summary>
        /// Neither the request nor the cancellation token is read, so any command, including null,
        /// yields a successful Unit result without touching repositories or events.
        /// </summary>
        public Task<Result<Unit, IValidationState>> Handle(
            InitializeTestEquipmentCommand request,
            CancellationToken cancellationToken)
        {
            return ValidationStateBuilder.Pure().ToCompletedTask();
        }
    }
}
