using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// The preventative maintenance checklist as the technician answers it.
    /// </summary>
    public class PreventativeMaintenanceTests
    {
        private static PreventativeMaintenanceCandidate Answers(string emergencyStop, string careContract) => new()
        {
            Safety = new SafetyCandidate { EmergencyStop = emergencyStop, Comments = "checked" },
            Recommendations = new RecommendationsCandidate { CareContract = careContract, PhaseOutYear = 2030m }
        };

        [Fact]
        public void Answers_come_from_their_lists_and_a_changed_answer_completes_the_checklist()
        {
            Assert.True(PreventativeMaintenance.Create(Answers("Maybe", "Basic care")).IsFailure);
            Assert.True(PreventativeMaintenance.Create(Answers("Pass", "Fail")).IsFailure);

            var pm = PreventativeMaintenance.Create(Answers("Pass", "Basic care")).Value;
            Assert.Equal((PreventativeMaintenanceAnswer.Pass, RecommendationsAnswer.BasicCare, 2030m),
                (pm.Safety.EmergencyStop, pm.Recommendations.CareContract, pm.Recommendations.PhaseOutYear));
            Assert.Null(pm.Safety.Controls);

            Assert.True(pm.UpdateAnswers(Answers("Pass", "Basic care")).IsSuccess);
            Assert.False(pm.IsCompleted);
            Assert.True(pm.UpdateAnswers(Answers("Pass with Adjustments", "Basic care")).IsSuccess);
            Assert.True(pm.IsCompleted);
            Assert.Equal(PreventativeMaintenanceAnswer.Adjusted, pm.Safety.EmergencyStop);
        }

        [Fact]
        public void A_refused_update_leaves_every_section_as_it_was()
        {
            var pm = PreventativeMaintenance.Create(Answers("Pass", "Basic care")).Value;

            Assert.True(pm.UpdateAnswers(Answers("Maybe", "Standard care")).IsFailure);
            Assert.Equal(RecommendationsAnswer.BasicCare, pm.Recommendations.CareContract);
            Assert.False(pm.IsCompleted);
        }
    }
}
