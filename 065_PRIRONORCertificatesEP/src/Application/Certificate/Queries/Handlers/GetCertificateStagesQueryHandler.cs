using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Certificate.Queries;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.Certificate.Queries.Handlers
{
    /// <summary>
    /// Определяет обработчик запроса <see cref="GetCertificateStagesQueryHandler"/> 
    /// получения стадии сертификата.
    /// </summary>
    public class GetCertificateStagesQueryHandler :
        IRequestHandler<GetCertificateStagesQuery, Result<CertificatesStagesResponse, IValidationState>>
    {
        /// <summary>
        /// Source of the certificate model whose stages are returned.
        /// </summary>
        private readonly ICertificateRepository _certificateRepository;

        /// <summary>
        /// Инициализирует новый екземпляр <see cref="GetCertificateStagesQueryHandler"/> класса.
        /// </summary>
        /// <param name="certificateRepository">Репозиторий сертификата.</param>
        public GetCertificateStagesQueryHandler(ICertificateRepository certificateRepository)
        {
            this._certificateRepository =
                certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        /// <summary>
        /// Обработка запроса на получение стадии сертификата.
        /// </summary>
        /// <param name="request">Запрос <see cref="GetCertificateStagesQuery"/>.</param>
        /// <param name="cancellationToken">Маркер отмены токена.</param>
        /// <returns>Стадии сертификата <see cref="CertificatesStagesResponse"/>.</returns>
        /// <exception cref="ArgumentNullException">Аргумент запроса это null.</exception>
        public async Task<Result<CertificatesStagesResponse, IValidationState>> Handle(
            GetCertificateStagesQuery request,
            CancellationToken cancellationToken)
        {
            // A null request fails at once instead of being passed through as a failed result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The model is loaded without any parameter from the request, so every request gets
            // the repository's current certificate.
            var certificateModel = await this._certificateRepository.GetCertificateModel(cancellationToken)
                .ConfigureAwait(false);
            // Stages are returned as the model holds them, with no permission filtering; the call
            // never produces a validation failure.
            return new CertificatesStagesResponse
            {
                Stages = certificateModel.CertificateStages
            };
        }
    }
}
