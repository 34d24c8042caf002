/*
 * Answers the calibration-info query by loading the certificate model from the repository and
 * reading its optional calibration notes into a response.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.EP.Repositories;

namespace PRIRONOR.Certificates.EP.Application.Certificate.Queries.Handlers {
    public class
        GetCalibrationInfoQueryHandler : IRequestHandler<GetCalibrationInfoQuery, CalibrationInfoResponse> {
        private readonly ICertificateRepository _certificateRepository;

        public GetCalibrationInfoQueryHandler(ICertificateRepository certificateRepository) {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public async Task<CalibrationInfoResponse> Handle(
            GetCalibrationInfoQuery request,
            CancellationToken cancellationToken) {
            if(request == null) {
                throw new ArgumentNullException(nameof(request));
            }

            // The query carries no data; the model is chosen by the repository alone.
            var certificateModel = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(false);

            // With no notes object, Remarks becomes an empty string while NextCalibrationDate
            // stays null. A notes object with null remarks also gives an empty string, so Remarks
            // is never null in the response.
            return new CalibrationInfoResponse {
                Remarks = certificateModel.CalibrationNotes?.Remarks ?? string.Empty,
                NextCalibrationDate = certificateModel.CalibrationNotes?.NextCertificateDate
            };
        }
    }
}
