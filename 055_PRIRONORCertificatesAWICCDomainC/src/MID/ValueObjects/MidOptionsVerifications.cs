using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MID.ValueObjects
{
    /// <summary>
    /// The MID verification answers (Right or Wrong) and checks.
    /// </summary>
    public sealed class MidOptionsVerifications : ValueObject
    {
        public VerificationsResult BeltSpeedOk { get; private set; }
        public VerificationsResult PlatformDimensionOk { get; private set; }
        public VerificationsResult OverloadTest { get; private set; }
        public VerificationsResult InitialZeroSetting { get; private set; }
        public VerificationsResult AutomaticZeroSetting { get; private set; }
        public VerificationsResult SemiAutomaticZeroSetting { get; private set; }
        public bool DesignChecks { get; private set; }
        public bool TypeplateCompleted { get; private set; }
        public bool InstrumentSealed { get; private set; }
        public bool MIDAssessment { get; private set; }

        private MidOptionsVerifications() { }

        /// <summary>
        /// Every answer must be a known result; no candidate gives no verifications.
        /// </summary>
        internal static Result<MidOptionsVerifications, IValidationState> Create(MidVerificationsCandidate candidate) =>
            candidate == null
                ? ValidationStateBuilder.Pure<MidOptionsVerifications>(null)
                : new[]
                    {
                        candidate.BeltSpeedOk, candidate.PlatformDimensionOk, candidate.OverloadTest,
                        candidate.InitialZeroSetting, candidate.AutomaticZeroSetting, candidate.SemiAutomaticZeroSetting
                    }
                    .Select(VerificationsResult.Create)
                    .Aggregate()
                    .Map(results => results.ToArray())
                    .Map(r => new MidOptionsVerifications
                    {
                        BeltSpeedOk = r[0],
                        PlatformDimensionOk = r[1],
                        OverloadTest = r[2],
                        InitialZeroSetting = r[3],
                        AutomaticZeroSetting = r[4],
                        SemiAutomaticZeroSetting = r[5],
                        DesignChecks = candidate.DesignChecks,
                        TypeplateCompleted = candidate.TypeplateCompleted,
                        InstrumentSealed = candidate.InstrumentSealed,
                        MIDAssessment = candidate.MIDAssessment
                    });

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return BeltSpeedOk;
            yield return PlatformDimensionOk;
            yield return OverloadTest;
            yield return InitialZeroSetting;
            yield return AutomaticZeroSetting;
            yield return SemiAutomaticZeroSetting;
            yield return DesignChecks;
            yield return TypeplateCompleted;
            yield return InstrumentSealed;
            yield return MIDAssessment;
        }
    }
}
