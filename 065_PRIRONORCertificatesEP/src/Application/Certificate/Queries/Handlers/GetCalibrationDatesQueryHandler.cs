/*
 * Answers the calibration-dates query by loading the certificate model from the repository. It
 * then copies the calibration dates of the model's as-found and as-left tests into a new response.
 * Either test may be absent, and its date is then null in the response, so callers must handle
 * each date being missing on its own.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.EP.Repositories;

namespace PRIRONOR.Certificates.EP.Application.Certificate.Queries.Handlers
{
    public class GetCalibrationDatesQueryHandler: IRequestHandler<GetCalibrationDatesQuery, CalibrationDatesResponse>
    {
        private readonly ICertificateRepository _certificateRepository;
        
        #region Constructor

        public GetCalibrationDatesQueryHandler(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }
        
        #endregion

        #region Public methods

        public async Task<CalibrationDatesResponse> Handle(GetCalibrationDatesQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The repository call takes only the cancellation token, so the query carries no key
            // choosing which certificate is read.
            var certificateModel = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(false);

            // Tests itself is read without a null check; only AsFound and AsLeft are allowed to be
            // null here.
            return new CalibrationDatesResponse
            {
                DateAsFoundTests = certificateModel.Tests.AsFound?.CalibrationDate,
                DateAsLeftTests = certificateModel.Tests.AsLeft?.CalibrationDate
            };



        }
        
        #endregion
    }
}
