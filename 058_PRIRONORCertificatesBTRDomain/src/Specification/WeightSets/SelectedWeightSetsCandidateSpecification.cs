using System;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.BTR.Domain.Specification.WeightSets
{
    /// <summary>
    /// Weights of the most accurate classes are used with their conventional mass values (CMV); so are all weights on a
    /// device that reads to <see cref="DeviceFinestPrecisionForCmv"/> or more decimals.
    /// </summary>
    public class SelectedWeightSetsCandidateSpecification : ISpecification<DeviceWeightSetsCandidate>
    {
        public const int DeviceFinestPrecisionForCmv = 5;

        public static readonly WeightSetClass[] MostAccurateOimlClassesForCmv = { WeightSetClass.E1, WeightSetClass.E2 };

        public static readonly WeightSetClass[] MostAccurateAstmClassesForCmv = { WeightSetClass.Astm0, WeightSetClass.Astm1 };

        public Result<Unit, IValidationState> IsSatisfiedBy(DeviceWeightSetsCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return ValidationStateBuilder.Pure()
                .AppendErrorIf(!candidate.UseCmv && (candidate.WeightSets ?? new Shared.Domain.WeightSets.Dto.WeightSetDto[0])
                        .Any(ws => MostAccurateOimlClassesForCmv.Contains(ws.Class) || MostAccurateAstmClassesForCmv.Contains(ws.Class)),
                    ValidationError.Error(nameof(candidate.UseCmv), "Weights of the most accurate classes are used with their CMV"));
        }
    }
}
