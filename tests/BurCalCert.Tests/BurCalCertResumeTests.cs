using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.Common.ArmService;
using Xunit;

namespace BurCalCert.Tests
{
    public class BurCalCertResumeTests
    {
        /// <summary>
        /// A customer that the registry gives with a name and one address line only (no city, postal code, state or
        /// country): the certificate is created and the next run resumes it with that customer.
        /// </summary>
        [Fact]
        public async Task A_certificate_for_a_customer_without_city_postal_code_or_country_is_created_and_resumed()
        {
            using var first = new BurCalCertFixture();
            await CertificateJobTests.Succeeds(first.Container.Resolve<IMediator>(), new CreateCertificateCommand
            {
                CreateCertificateData = new CreateCertificateCandidate
                {
                    CertificateId = "TECH-001-121326-BurCalCert", CertificateCode = "BurCalCert", ServiceProvider = "SP", ServiceOrder = "SO",
                    ArmDevice = new Device { Id = 42, CustomerId = 7, ModelName = "Burette 10 mL", SerialNumber = "SN-1", Customer = new Customer { Id = 7, Name = "Lab", Address1 = "Street 1" } }
                }
            });
            var file = await first.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.BurCalCert.Persistence.Storage.CertificateDataModel>().Single().GetLocation(CancellationToken.None);

            using var next = new BurCalCertFixture();
            var mediator = next.Container.Resolve<IMediator>();
            await CertificateJobTests.Succeeds(mediator, new PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands.ResumeCertificateCommand(42, "TECH-001-121326-BurCalCert", file, "BurCalCert"));
            var customer = await mediator.Send(new PRIRONOR.Certificates.Shared.Application.Customer.Queries.GetCustomerDataQuery());

            Assert.Equal(("Street 1", null), (customer.Value.Addresses.Single(), customer.Value.City));
        }
    }
}
