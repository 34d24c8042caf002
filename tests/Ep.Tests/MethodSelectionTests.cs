using System;
using System.Threading.Tasks;
using MediatR;
using NorreRo.EP.Screens.MethodSelection;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using NorreRo.EP.Screens.MethodSelection.ViewModel;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using Xunit;

namespace Ep.Tests
{
    public class MethodSelectionTests
    {
        /// <summary>
        /// A row of the method selection names its test by the translations of its source and type, and groups it
        /// under repeatability or accuracy tests; a locked choice stays locked.
        /// </summary>
        [Fact]
        public void A_test_row_is_named_by_its_source_and_type_and_grouped_by_its_kind()
        {
            var factory = new TestMethodViewModelFactory(new MethodSelectionTranslations());
            var id = TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value;

            var repeatability = factory.Create(TestSource.Spec, 2000m, null, 500m, TestType.Repeatability, new Lockable<bool>(true, true), id);
            var eccentricity = factory.Create(TestSource.Import, 2000m, null, null, TestType.Eccentricity, new Lockable<bool>(false, false), id);

            Assert.Equal("Last Certificate", repeatability.TestSourceName.Value);
            Assert.Equal("Repeatability", repeatability.TestTypeName.Value);
            Assert.Equal("Repeatability Tests", repeatability.GroupName.Value);
            Assert.True(repeatability.Selected.Value);
            Assert.True(repeatability.Selected.IsReadonly);
            Assert.Equal("Imported", eccentricity.TestSourceName.Value);
            Assert.Equal("Eccentricity", eccentricity.TestTypeName.Value);
            Assert.Equal("Accuracy Tests", eccentricity.GroupName.Value);
            Assert.False(eccentricity.Selected.IsReadonly);
        }

        /// <summary>
        /// With the As Found repeatability test finished, the method selection is sent again with sensitivity in
        /// place of linearity: it is refused, and the certificate keeps linearity (the refused types were kept).
        /// </summary>
        [Fact]
        public async Task A_refused_method_selection_after_a_finished_test_keeps_the_selected_tests()
        {
            using var fixture = new EpFixture();
            var mediator = fixture.Container.Resolve<IMediator>();
            await EpResumeWalkTests.NewCertificate(mediator, "TECH-068-121326-PHARMA");
            var repeatability = new RepeatabilityTestSetupDto
            {
                Id = Guid.NewGuid(), Source = TestSource.Spec, Title = "R1",
                Point = new RepeatabilityTestSetupPointDto { SmallestNetWeight = RangedNumeric.Create(500m, null, null, null), TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null) } }
            };
            await mediator.Send(new SetTestMethodsCommand { Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteLinearity = true, RepeatabilityTests = new[] { repeatability } });
            await LinearitySetupTests.FinishRepeatability(mediator, TestId.Create(repeatability.Id, CertificateStage.AsFound).Value);

            await Assert.ThrowsAsync<DomainModelException>(() => mediator.Send(new SetTestMethodsCommand
            {
                Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteSensitivity = true, RepeatabilityTests = new[] { repeatability }
            }));
            var lineup = await mediator.Send(new GetTestsLineupQuery());
            Assert.Equal((true, false), (lineup.Linearity, lineup.Sensitivity));
        }
    }
}
