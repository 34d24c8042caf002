using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using Xunit;

namespace BurCalCert.Tests
{
    public sealed class BurCalCertResumeTests : System.IDisposable
    {
        private readonly BurCalCertFixture _first = new(), _next = new();

        public void Dispose()
        {
            _first.Dispose();
            _next.Dispose();
        }

        /// <summary>
        /// One run creates the certificate for the customer (service order SO) and the customer screen sets its memo; the next
        /// run resumes it from its file.
        /// </summary>
        private async Task<IMediator> CreateAndResume(Customer customer, string memo)
        {
            var mediator = _first.Container.Resolve<IMediator>();
            await CertificateJobTests.Succeeds(mediator, new CreateCertificateCommand
            {
                CreateCertificateData = new CreateCertificateCandidate
                {
                    CertificateId = "TECH-001-121326-BurCalCert", CertificateCode = "BurCalCert", ServiceProvider = "SP", ServiceOrder = "SO",
                    ArmDevice = new Device { Id = 42, CustomerId = 7, ModelName = "Burette 10 mL", SerialNumber = "SN-1", Customer = customer }
                }
            });
            await CertificateJobTests.Succeeds(mediator, new PRIRONOR.Certificates.Shared.Application.Customer.Commands.SetInternalMemoCommand
                { Memo = new PRIRONOR.Certificates.Shared.Domain.Customer.Candidates.MemoCandidate { InternalMemo = memo } });
            var file = await _first.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.BurCalCert.Persistence.Storage.CertificateDataModel>().Single().GetLocation(CancellationToken.None);
            mediator = _next.Container.Resolve<IMediator>();
            await CertificateJobTests.Succeeds(mediator, new PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands.ResumeCertificateCommand(42, "TECH-001-121326-BurCalCert", file, "BurCalCert"));
            return mediator;
        }

        /// <summary>
        /// A customer that the registry gives with a name and one address line only (no city, postal code, state or
        /// country): the certificate is created and the next run resumes it with that customer, the customer contact's
        /// service order number stored with it and the internal memo that the customer screen sets.
        /// </summary>
        [Fact]
        public async Task A_certificate_for_a_customer_without_city_postal_code_or_country_is_created_and_resumed()
        {
            var mediator = await CreateAndResume(new Customer { Id = 7, Name = "Lab", Address1 = "Street 1" }, "Call first");
            var customer = await mediator.Send(new GetCustomerDataQuery());

            Assert.Equal(("Street 1", null), (customer.Value.Addresses.Single(), customer.Value.City));
            Assert.Equal("SO", (await mediator.Send(new GetCustomerContactQuery())).Value.OrderNo.Value);
            Assert.Equal("Call first", (await mediator.Send(new GetCustomerInternalMemoQuery())).Value.Value);
        }
    }
}
