/*
 * Answers the customer-data query by reading the customer read model and copying its id,
 * addresses, names and location parts into a CustomerDataResponse. Match collapses the outcome to
 * a plain response, so a repository failure and a missing read model both end as a null response.
 * The return statement then converts that response to the declared result type.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetCustomer
{
    public class GetCustomerQueryHandler : IRequestHandler<GetCustomerDataQuery, Result<CustomerDataResponse, IValidationState>>
    {
        #region Private members

        private readonly ICertificateReadModelRepository _readModelCertificateRepository;

        #endregion

        #region Constructors

        public GetCustomerQueryHandler(ICertificateReadModelRepository readModelCertificateRepository)
        {
            _readModelCertificateRepository = readModelCertificateRepository;
        }

        #endregion

        #region IRequestHandler implementation

        public async Task<Result<CustomerDataResponse, IValidationState>> Handle(GetCustomerDataQuery request, CancellationToken cancellationToken)
        {
            var customerReadModelResult = _readModelCertificateRepository.GetCustomerReadModel(cancellationToken);

            return await customerReadModelResult
                .Map(readModel =>
                {
                    if (readModel == null)
                    {
                        return default;
                    }

                    return new CustomerDataResponse
                    {
                        CustomerId = readModel.Id,
                        Addresses = readModel.Addresses,
                        Names = readModel.Names,
                        City = readModel.Location?.City,
                        Country = readModel.Location?.Country,
                        PostalCode = readModel.Location?.PostalCode,
                        StateProvince = readModel.Location?.StateProvince
                    };
                })
                .Match(resp => resp, err => default)
                .ConfigureAwait(false);
        }

        #endregion
    }
}
