/*
 * A MediatR request that sets the numeric value of one indication, found by its Guid, within a
 * certificate test. The handler returns Unit on success or an IValidationState describing the
 * failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetValue
{
    /// <summary>
    /// Representa o comando para definir o valor de uma indicação.
    /// </summary>
    public record SetDynamicRepeatabilityIndicationValueCommand : IRequest<Result<Unit, IValidationState>>
    {
        /// <summary>
        /// The parameter names match the init properties, so named arguments and deconstruction
        /// line up as they would in a positional record.
        /// </summary>
        public SetDynamicRepeatabilityIndicationValueCommand(CertificateTestIdDto CertificateTestId, Guid IndicationId, decimal Value)
        {
            this.CertificateTestId = CertificateTestId;
            this.IndicationId = IndicationId;
            this.Value = Value;
        }

        public CertificateTestIdDto CertificateTestId { get; init; }
        public Guid IndicationId { get; init; }
        /// <summary>
        /// Because this is a decimal, entered decimal digits are kept exactly; for example, 0.1
        /// stays 0.1 rather than becoming a binary approximation.
        /// </summary>
        public decimal Value { get; init; }

        /// <summary>
        /// Yields the three properties in constructor order, so var (test, id, value) = command
        /// works as it does for a positional record.
        /// </summary>
        public void Deconstruct(out CertificateTestIdDto CertificateTestId, out Guid IndicationId, out decimal Value)
        {
            CertificateTestId = this.CertificateTestId;
            IndicationId = this.IndicationId;
            Value = this.Value;
        }
    }
}
