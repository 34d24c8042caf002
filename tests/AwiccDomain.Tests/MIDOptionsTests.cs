using System.Linq;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Candidates;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// The MID options' rules on a device weighing up to 1000 g.
    /// </summary>
    public class MIDOptionsTests
    {
        private static MIDOptionsCandidate Candidate(decimal tare, string overloadTest = "Right", string approval = "T1") => new()
        {
            Conformity = new MIDConformityCandidate { TareValue = tare, ApprovalNumber = approval },
            Verifications = new MidVerificationsCandidate
            {
                BeltSpeedOk = "Right", PlatformDimensionOk = "Right", OverloadTest = overloadTest,
                InitialZeroSetting = "Right", AutomaticZeroSetting = "Right", SemiAutomaticZeroSetting = "Right"
            }
        };

        private static string[] Codes(CSharpFunctionalExtensions.Result<MediatR.Unit, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState> result) =>
            result.Error.ToErrors().Select(e => e.ErrorCode).ToArray();

        [Fact]
        public void A_tare_above_the_capacity_and_an_answer_that_is_not_right_or_wrong_are_refused()
        {
            Assert.True(MIDOptions.Validate(Candidate(1000m), 1000m, "Gram").IsSuccess);
            Assert.Equal(new[] { "ValueGreaterThenMaxDeviceCapacity" }, Codes(MIDOptions.Validate(Candidate(1000.1m), 1000m, "Gram")));
            Assert.True(MIDOptions.Validate(Candidate(10m, "Maybe"), 1000m, "Gram").IsFailure);
        }

        [Fact]
        public void A_tare_in_use_keeps_its_value_while_the_other_options_still_change()
        {
            var options = MIDOptions.Create(Candidate(100m), 1000m, "Gram").Value;
            Assert.True(options.SetTareValueInUse().IsSuccess);

            Assert.Equal(new[] { "TareValueInUse" }, Codes(options.Update(Candidate(90m, approval: "T2"), 1000m, "Gram")));
            Assert.Equal("T1", options.Conformity.ApprovalNumber.Name);

            Assert.True(options.Update(Candidate(100m, approval: "T2"), 1000m, "Gram").IsSuccess);
            Assert.Equal(("T2", true), (options.Conformity.ApprovalNumber.Name, options.Conformity.TareValueInUse));
        }
    }
}
