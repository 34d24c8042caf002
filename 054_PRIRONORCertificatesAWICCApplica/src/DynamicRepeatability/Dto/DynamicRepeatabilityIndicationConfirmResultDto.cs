/*
 * Carries the outcome of confirming a dynamic repeatability indication. It holds the base
 * indication-change fields plus the error, test result and reference weight. The constructor
 * passes the seven shared values to the base record and keeps the three extra ones here.
 * Deconstruct hands all ten back in the constructor's parameter order.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Dto;

public sealed record DynamicRepeatabilityIndicationConfirmResultDto
        : IndicationValueChangeResultDto
{
        /// <summary>
        /// The order here differs from the base call: Error, Result and ReferenceWeight sit between
        /// Position and Confirmed, so positional callers must follow this list.
        /// </summary>
        public DynamicRepeatabilityIndicationConfirmResultDto(
            Guid Id,
            RangedNumeric Value,
            int Position,
            Numeric Error,
            TestResult Result,
            decimal ReferenceWeight,
            bool Confirmed,
            DateTimeOffset Timestamp,
            bool CanUseNextRangeReadability,
            bool CanUsePreviousRangeReadability
        )
                : base(Id,
                Value,
                Position,
                Confirmed,
                Timestamp,
                CanUseNextRangeReadability,
                CanUsePreviousRangeReadability
        )
        {
                this.Error = Error;
                this.Result = Result;
                this.ReferenceWeight = ReferenceWeight;
        }

        public Numeric Error { get; init; }

        public TestResult Result { get; init; }

        public decimal ReferenceWeight { get; init; }

        /// <summary>
        /// Mirrors the constructor order so a positional pattern lines up with how the record was
        /// built. Reordering one without the other would silently swap values of the same type,
        /// such as the three bools.
        /// </summary>
        public void Deconstruct(
            out Guid Id,
            out RangedNumeric Value,
            out int Position,
            out Numeric Error,
            out TestResult Result,
            out decimal ReferenceWeight,
            out bool Confirmed,
            out DateTimeOffset Timestamp,
            out bool CanUseNextRangeReadability,
            out bool CanUsePreviousRangeReadability
        )
        {
                Id = this.Id;
                Value = this.Value;
                Position = this.Position;
                Error = this.Error;
                Result = this.Result;
                ReferenceWeight = this.ReferenceWeight;
                Confirmed = this.Confirmed;
                Timestamp = this.Timestamp;
                CanUseNextRangeReadability = this.CanUseNextRangeReadability;
                CanUsePreviousRangeReadability = this.CanUsePreviousRangeReadability;
        }
}
