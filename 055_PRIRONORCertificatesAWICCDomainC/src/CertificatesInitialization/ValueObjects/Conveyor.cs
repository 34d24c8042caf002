using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValidationMessages;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects
{
    /// <summary>
    /// One conveyor (weighing unit) of the device, known by its number, with its length, the
    /// instrument type its ranges form and those ranges.
    /// </summary>
    public sealed class Conveyor : ValueObject
    {
        private Conveyor()
        {
        }

        private Conveyor(int number, decimal length, InstrumentType instrumentType, RangeList ranges, bool sumScale)
        {
            Number = number;
            Length = length;
            InstrumentType = instrumentType;
            Ranges = ranges;
            SumScale = sumScale;
        }

        public int Number { get; private set; }

        public decimal Length { get; private set; }

        public InstrumentType InstrumentType { get; private set; }

        public RangeList Ranges { get; private set; }

        public bool SumScale { get; private set; }

        public static Result<Conveyor, IValidationState> Create(ConveyorCandidate candidate, bool useHighResolutionByRange)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return ValidationStateBuilder.Combine(
                    InstrumentType.Create(candidate.InstrumentType),
                    RangeList.Create(candidate.Ranges ?? Array.Empty<RangeCandidate>(), useHighResolutionByRange).WithConveyorAttribute(candidate.Number),
                    ValidationStateBuilder.Flatten)
                .Map(x => new Conveyor(candidate.Number, candidate.Length, x.Item1, x.Item2, candidate.SumScale));
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Number;
            yield return Length;
            yield return InstrumentType;
            yield return Ranges;
            yield return SumScale;
        }
    }
}
