using System.Linq;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ValidationErrors;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// The belt conditions, photo eyes and sensitivity adjustment the technician sets for a stage.
    /// </summary>
    public class ConditionsTests
    {
        [Fact]
        public void Belt_speeds_in_speed_units_are_required_positive_and_of_one_decimal_else_the_speed_unit_is_required()
        {
            var codes = Condition.Create(CertificateStage.AsFound, new ConditionCandidate { InboundBeltSpeed = 12.25m }, true, true, false)
                .Error.ToErrors().Select(x => (x.PropertyName, x.ErrorCode)).ToList();
            Assert.Contains(("InboundBeltSpeed", ConditionsValidationMessages.BeltSpeedDecimalPlaceCode), codes);
            Assert.Contains(("OutboundBeltSpeed", ConditionsValidationMessages.BeltSpeedRequired), codes);

            var created = Condition.Create(CertificateStage.AsLeft, new ConditionCandidate { InboundBeltSpeed = 12.3m }, true, false, false);
            Assert.Equal(CertificateStage.AsLeft, created.Value.Id);
            Assert.Equal(12.3m, created.Value.InboundBeltSpeed);

            Assert.Contains(ConditionsValidationMessages.BeltSpeedRequired, Condition.Create(CertificateStage.AsFound,
                new ConditionCandidate { InboundBeltSpeed = 12.3m }, true, false, true).Error.ToErrors().Select(x => x.ErrorCode));
            Assert.True(Condition.Validate(new ConditionCandidate(), true, true, true, false).IsSuccess);
        }

        [Fact]
        public void Photo_eyes_are_updated_per_lane_and_a_lane_without_an_eye_is_refused_until_completed()
        {
            PhotoEyesCandidate Lanes(bool completed, params PhotoEyeCandidate[] lanes) =>
                new() { Stage = "AsFound", IsCompleted = completed, DimensionUnitOfMeasure = "Millimeter", PhotoEyes = lanes };

            var eyes = PhotoEyes.Create(Lanes(false, new PhotoEyeCandidate { LaneNumber = 1, HasEntryPhotoEye = true, HasExitPhotoEye = true })).Value;
            Assert.Equal(CertificateStage.AsFound, eyes.Id);

            var noEye = new PhotoEyeCandidate { LaneNumber = 2 };
            Assert.True(eyes.UpdatePhotoEyes(Lanes(false, noEye)).IsFailure);
            Assert.Single(eyes.PhotoEyeList);
            Assert.True(eyes.UpdatePhotoEyes(Lanes(true, noEye)).IsSuccess);
            Assert.Equal(new[] { 1, 2 }, eyes.PhotoEyeList.Select(x => x.Id).OrderBy(x => x));
        }

        [Fact]
        public void A_sensitivity_adjustment_made_internally_is_registered_without_its_weight_note()
        {
            var adjusting = SensitivityAdjusting.Create().InStages(new[] { CertificateStage.AsFound });

            var registered = adjusting.RegisterAdjustment(new SensitivityAdjustingCandidate
            {
                Stage = "AsFound", AdjustmentMade = true, Adjustment = new SensitivityAdjustmentCandidate { External = false, WeightNote = "W-1" }
            });

            Assert.True(registered.IsSuccess);
            var adjustment = adjusting.Adjustments[CertificateStage.AsFound].Value.Value;
            Assert.Equal((false, string.Empty), (adjustment.External, adjustment.WeightNote));
        }
    }
}
