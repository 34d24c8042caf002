using NorreRo.Common.Application.AdditionalEquipment.Queries.GetTestEquipment;
using NorreRo.Common.Application.Titrators.Equipment.Commands;
using Xunit;

namespace Tcc.Tests
{
    /// <summary> TCC's test equipment screen's choices, as the next run of the program reads them. </summary>
    public sealed class ModuleSweep3Tests
    {
        /// <summary>
        /// The equipment screen's Store For Next Certificate ticked (the command it sends) with the micrometer the
        /// burette drive is measured with; the certificate suspended and resumed by a new run (a new container): the
        /// screen's equipment query shows the choice ticked, as the certificate keeps it (it showed it unticked).
        /// </summary>
        [Fact]
        public void Store_for_next_certificate_ticked_before_suspending_is_shown_ticked_after_a_resume()
        {
            using var first = new TccFixture();
            var file = CertificateJobTests.PlanBuretteDriveTests(first);
            CertificateJobTests.MeasureTheBuretteDriveTest(first);
            var mediator = first.Container.Resolve<MediatR.IMediator>();
            CertificateJobTests.Succeeds(mediator.Send(new SetStoreForNextCertificateCommand(true)).GetAwaiter().GetResult());
            CertificateJobTests.Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.Certificate.Commands.SuspendCertificateCommand()).GetAwaiter().GetResult());

            using var next = new TccFixture();
            var shown = CertificateJobTests.Resume(next, file).Send(new GetTestEquipmentQuery()).GetAwaiter().GetResult();

            Assert.True(shown.IsSuccess);
            Assert.Equal("MM-1", Assert.Single(shown.Value.EquipmentSet).EquipmentNumber);
            Assert.True(shown.Value.StoreForNextCertificate);
        }

        /// <summary>
        /// The burette drive measured with a micrometer of resolution 0.001 mm: the equipment screen's query shows the
        /// micrometer with that resolution, which the screen sends back when it is left (it showed 0).
        /// </summary>
        [Fact]
        public void The_equipment_screen_shows_the_micrometer_with_its_resolution()
        {
            using var run = new TccFixture();
            CertificateJobTests.PlanBuretteDriveTests(run);
            CertificateJobTests.MeasureTheBuretteDriveTest(run);

            var shown = run.Container.Resolve<MediatR.IMediator>().Send(new GetTestEquipmentQuery()).GetAwaiter().GetResult();

            var micrometer = Assert.IsType<PRIRONOR.Certificates.Shared.Application.Equipment.Dtos.MicrometerEquipmentDto>(Assert.Single(shown.Value.EquipmentSet));
            Assert.Equal(0.001m, micrometer.Resolution);
        }
    }
}
