/*
 * An immutable indication of a dynamic repeatability test. The base IndicationDto holds the id,
 * ranged value and position, and this record adds the error and two outcomes, one general and one
 * judged under the MID.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Dto
{
    /// <summary>
    /// Indicação de um teste de repetibilidade dinâmico
    /// </summary>
    public sealed record DynamicRepeatabilityTestIndicationDto : IndicationDto
    {
        /// <summary>
        /// Passes Id, Value and Position to the IndicationDto constructor and stores the other
        /// three here, so all six values are set once construction ends.
        /// </summary>
        public DynamicRepeatabilityTestIndicationDto(
            Guid Id,
            RangedNumeric Value,
            int Position,
            decimal Error,
            TestResult Result,
            TestResult MIDResult) : base(Id, Value, Position)
        {
            this.Error = Error;
            this.Result = Result;
            this.MIDResult = MIDResult;
        }

        /// <summary>
        /// Erro da indicação.
        /// </summary>
        public decimal Error { get; init; }
        /// <summary>
        /// Resultado do teste.
        /// </summary>
        public TestResult Result { get; init; }
        /// <summary>
        /// Estado do teste de acordo com o MID
        /// </summary>
        public TestResult MIDResult { get; init; }

        /// <summary>
        /// Returns the base and own members in constructor order, so var (id, value, pos, error,
        /// result, mid) = indication gives back the six values that were passed in.
        /// </summary>
        public void Deconstruct(
            out Guid Id,
            out RangedNumeric Value,
            out int Position,
            out decimal Error,
            out TestResult Result,
            out TestResult MIDResult)
        {
            Id = this.Id;
            Value = this.Value;
            Position = this.Position;
            Error = this.Error;
            Result = this.Result;
            MIDResult = this.MIDResult;
        }
    }
}
