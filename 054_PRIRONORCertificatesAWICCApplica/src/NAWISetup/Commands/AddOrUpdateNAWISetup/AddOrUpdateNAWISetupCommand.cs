/*
 * Defines the MediatR request that carries one NAWI control instrument setup to be added or
 * updated, with a handler result of Unit on success or an IValidationState on failure.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.Commands.AddOrUpdateNAWISetup
{
    public record AddOrUpdateNAWISetupCommand : IRequest<Result<Unit, IValidationState>>
    {
        public AddOrUpdateNAWISetupCommand(NAWIControlInstrumentSetupDto Dto)
        {
            this.Dto = Dto;
        }
        /// <summary>
        /// The setup to add or update
        /// </summary>
        public NAWIControlInstrumentSetupDto Dto { get; init; }

        /// <summary>
        /// Lets callers unpack the command positionally, as in var (dto) = command.
        /// </summary>
        public void Deconstruct(out NAWIControlInstrumentSetupDto Dto)
        {
            Dto = this.Dto;
        }
    }
}
