using System.Linq;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Candidates;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// The MID options' tare value once a dynamic repeatability test has weighed with it (device up to 1000 g).
    /// </summary>
    public class MIDOptionsTests
    {
        private static MIDOptionsCandidate Candidate(decimal tare, string approval) => new()
        {
            Conformity = new MIDConformityCandidate { TareValue = tare, ApprovalNumber = approval },
            Verifications = new MidVerificationsCandidate
            {
                BeltSpeedOk = "Right", PlatformDimensionOk = "Right", OverloadTest = "Right",
                InitialZeroSetting = "Right", AutomaticZeroSetting = "Right", SemiAutomaticZeroSetting = "Right"
            }
        };

        private static string[] Codes(CSharpFunctionalExtensions.Result<MediatR.Unit, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState> result) =>
            result.Error.ToErrors().Select(e => e.ErrorCode).ToArray();

        [Fact]
        public void A_tare_in_use_keeps_its_value_while_the_other_options_still_change()
        {
            var options = MIDOptions.Create(Candidate(100m, "T1"), 1000m, "Gram").Value;
            Assert.True(options.SetTareValueInUse().IsSuccess);

            Assert.Equal(new[] { "TareValueInUse" }, Codes(options.Update(Candidate(90m, approval: "T2"), 1000m, "Gram")));
            Assert.Equal("T1", options.Conformity.ApprovalNumber.Name);

            Assert.True(options.Update(Candidate(100m, approval: "T2"), 1000m, "Gram").IsSuccess);
            Assert.Equal(("T2", true), (options.Conformity.ApprovalNumber.Name, options.Conformity.TareValueInUse));
        }
    }
}
