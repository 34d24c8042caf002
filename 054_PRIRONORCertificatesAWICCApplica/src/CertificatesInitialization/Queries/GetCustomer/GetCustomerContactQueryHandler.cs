/*
 * Answers the customer-contact query from the certificate read-model repository and reshapes the
 * contact read model into a response of four Lockable string fields: name, email, phone and order
 * number. Map runs only when the repository result is a success, so a repository failure reaches
 * the caller unchanged. The query object itself is never read.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Repositories;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetCustomer
{
    public class GetCustomerContactQueryHandler : IRequestHandler<GetCustomerContactQuery, Result<CustomerContactResponse, IValidationState>>
    {
        #region Private members

        private readonly ICertificateReadModelRepository _readModelCertificateRepository;

        #endregion

        #region Constructors

        public GetCustomerContactQueryHandler(ICertificateReadModelRepository readModelCertificateRepository)
        {
            _readModelCertificateRepository = readModelCertificateRepository;
        }

        #endregion

        #region IRequestHandler implementation

        public async Task<Result<CustomerContactResponse, IValidationState>> Handle(GetCustomerContactQuery request, CancellationToken cancellationToken)
        {
            // The repository call is not awaited here; its pending result is awaited through Map
            // below, which calls the lambda only after a successful read.
            var customerContactReadModelResult = _readModelCertificateRepository.GetCustomerContactReadModel(cancellationToken);

            return await customerContactReadModelResult.Map(readModel =>
            {
                // A successful read that finds no contact yields an empty response: every value is
                // null and every flag is false.
                if (readModel == null)
                {
                    return new CustomerContactResponse
                    {
                        Name = new PRIRONOR.Certificates.Shared.Types.Lockable<string>(null, false),
                        Email = new PRIRONOR.Certificates.Shared.Types.Lockable<string>(null, false),
                        Phone = new PRIRONOR.Certificates.Shared.Types.Lockable<string>(null, false),
                        OrderNo = new PRIRONOR.Certificates.Shared.Types.Lockable<string>(null, false)
                    };
                }

                // Each field's flag is the inverse of CanEdit, so with CanEdit false Name, Email,
                // Phone and OrderNo all get true; OrderNo takes its value from ServiceOrderNo.
                return new CustomerContactResponse
                {
                    Name = new PRIRONOR.Certificates.Shared.Types.Lockable<string>(readModel.Name, !readModel.CanEdit),
                    Email = new PRIRONOR.Certificates.Shared.Types.Lockable<string>(readModel.Email, !readModel.CanEdit),
                    Phone = new PRIRONOR.Certificates.Shared.Types.Lockable<string>(readModel.Phone, !readModel.CanEdit),
                    OrderNo = new PRIRONOR.Certificates.Shared.Types.Lockable<string>(readModel.ServiceOrderNo, !readModel.CanEdit)
                };
            }).ConfigureAwait(false);
        }

        #endregion
    }
}
