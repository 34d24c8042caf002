using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using Xunit;

namespace Tcc.Tests
{
    /// <summary>
    /// A new system's certificate suspended and resumed by a new run of the program (a new container): the internal memo
    /// typed on the customer screen comes back.
    /// </summary>
    public class MemoResumeTests
    {
        /// <summary>
        /// The customer screen sends the memo as it is typed (the contact left as it was, so nothing else stores the
        /// certificate); the certificate is suspended, and the next run resumes it from its file with that memo.
        /// </summary>
        [Fact]
        public void A_memo_typed_before_suspending_is_the_resumed_certificate_s_memo()
        {
            using var first = new TccFixture();
            // The system's device and tests are planned as the later screens do; nothing else stores the certificate.
            var file = CertificateJobTests.PlanBuretteDriveTests(first, mediator => CertificateJobTests.Succeeds(mediator.Send(
                new SetInternalMemoCommand { Memo = new MemoCandidate { InternalMemo = "Titrator on the back bench" } }).GetAwaiter().GetResult()));
            CertificateJobTests.Succeeds(first.Container.Resolve<MediatR.IMediator>().Send(new PRIRONOR.Certificates.TCC.Application.Certificate.Commands.SuspendCertificateCommand()).GetAwaiter().GetResult());

            using var next = new TccFixture();
            var memo = CertificateJobTests.Resume(next, file).Send(new GetCustomerInternalMemoQuery()).GetAwaiter().GetResult();

            Assert.Equal("Titrator on the back bench", memo.Value.Value);
        }
    }
}
