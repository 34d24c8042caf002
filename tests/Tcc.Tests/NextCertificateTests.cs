using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using Xunit;

namespace Tcc.Tests
{
    /// <summary>
    /// A system's next certificate, created by a new run of the program (a new container) over the device registry's
    /// specification data that the last certificate's completion stored.
    /// </summary>
    public class NextCertificateTests
    {
        /// <summary>
        /// A new system's certificate with the internal memo and a contact (no e-mail) typed on the customer screen is
        /// completed; the next certificate starts with that memo and contact, as its create reads them from the
        /// specification data (the completion stored the location and equipment only, so both came back empty).
        /// </summary>
        [Fact]
        public void The_next_certificate_of_a_system_starts_with_the_memo_and_contact_its_last_certificate_completed_with()
        {
            using var first = new TccFixture();
            CertificateJobTests.PlanBuretteDriveTests(first, mediator =>
            {
                CertificateJobTests.Succeeds(mediator.Send(new SetInternalMemoCommand { Memo = new MemoCandidate { InternalMemo = "Titrator on the back bench" } }).GetAwaiter().GetResult());
                CertificateJobTests.Succeeds(mediator.Send(new SetCustomerContactCommand { Contact = new CustomerContactCandidate { Name = "Ann Lee", Phone = "555-0101", ServiceOrderNo = "SO" } }).GetAwaiter().GetResult());
            });
            var testId = CertificateJobTests.CalibrateAndFinishTheBuretteDriveTest(first);
            var mediator = first.Container.Resolve<MediatR.IMediator>();
            CertificateJobTests.Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.TestProgress.Commands.FinalizeTestsAsFoundForDeviceCommand(testId.ComponentId, true)).GetAwaiter().GetResult());
            CertificateJobTests.Succeeds(mediator.Send(new PRIRONOR.Certificates.TCC.Application.Certificate.Commands.CompleteCertificateCommand()).GetAwaiter().GetResult());

            using var next = new TccFixture();
            System.IO.File.Copy(System.IO.Path.Combine(first.DataFolder, "specifications.xml"), System.IO.Path.Combine(next.DataFolder, "specifications.xml"));
            var nextMediator = next.Container.Resolve<MediatR.IMediator>();
            CertificateJobTests.Succeeds(CertificateJobTests.Send(nextMediator, "TECH-002-121426-TCC"));
            var contact = nextMediator.Send(new GetCustomerContactQuery()).GetAwaiter().GetResult().Value;

            Assert.Equal("Titrator on the back bench", nextMediator.Send(new GetCustomerInternalMemoQuery()).GetAwaiter().GetResult().Value.Value);
            Assert.Equal(("Ann Lee", null, "555-0101"), (contact.Name.Value, contact.Email.Value, contact.Phone.Value));
        }
    }
}
