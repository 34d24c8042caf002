using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.RangeTolerances;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Storage
{
    /// <summary>
    /// Writes the technician and the range tolerances of the finished certificate into its data
    /// file, which the printout reads.
    /// </summary>
    internal sealed class PrintoutAdjustmentService : IPrintoutAdjustmentService
    {
        private readonly IAwiccTemporaryStorageService<CertificateDataModel, CertificateDataModel> _storage;
        private readonly ITypeMapper _mapper;

        public PrintoutAdjustmentService(IAwiccTemporaryStorageService<CertificateDataModel, CertificateDataModel> storage, ITypeMapper mapper)
        {
            _storage = storage ?? throw new ArgumentNullException(nameof(storage));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        /// <summary>
        /// The given tolerances replace the stored ones.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> AdjustPrintOutDataFile(TechnicianInfoDto technicianInfo, IEnumerable<RangeToleranceReadModel> rangeToleranceReadModels, CancellationToken cancellationToken)
        {
            var certificate = await _storage.GetFromStorage(cancellationToken).ConfigureAwait(false);
            certificate = _mapper.Map(technicianInfo, certificate);
            certificate.RangeTolerances = rangeToleranceReadModels.Select(_mapper.Map<RangeToleranceReadModel, RangeTolerancesDataModel>).ToList().AsReadOnly();
            await _storage.UpdateCertificateData(certificate, cancellationToken).ConfigureAwait(false);
            return ValidationStateBuilder.Pure();
        }
    }
}
