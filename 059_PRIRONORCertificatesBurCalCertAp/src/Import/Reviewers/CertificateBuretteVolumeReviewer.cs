/*
 * Checks an import summary against the stored certificate by comparing the certificate device's
 * volume with a BuretteVolume built from the summary's device model name, and yields a mismatch
 * opinion when they differ.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;
using Castle.Core.Logging;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Reviewers
{
      public class CertificateBuretteVolumeReviewer : AsyncReviewer<CertificateImportSummary<CertificateDataModel>>
      {
             private readonly ICertificateRepository _certRepository;
             private readonly ILogger _logger;

             public CertificateBuretteVolumeReviewer(ICertificateRepository certRepository, ILogger logger)
             {
                    _certRepository = certRepository ?? throw new ArgumentNullException(nameof(certRepository));
                    _logger = logger ?? throw new ArgumentNullException(nameof(logger));
             }

             /// <summary>
             /// Returns null when no opinion is raised.
             /// </summary>
             public override async Task<Opinion> ExpressOpinion(CertificateImportSummary<CertificateDataModel> context, CancellationToken cancellationToken)
             {
                    // If the repository read fails or the model name cannot be turned into a
                    // BuretteVolume, the chain ends as a failure; only a successful comparison
                    // that finds the values unequal, for example a stored Value of 20 against 10
                    // from the model name, gives a true result.
                    var result = await _certRepository.GetAsync(cancellationToken)
                           .Bind(cert => BuretteVolume.Create(context.Device.ModelName)
                                  .Map(contextBuretteModel => cert.Device.Volume.Value != contextBuretteModel.Value))
                           .ConfigureAwait(false);

                    // A failed result is treated like a match and raises nothing, unlike the
                    // customer reviewer, which reports a failed lookup as a mismatch.
                    return result.IsSuccess && result.Value
                           ? new CertificateBuretteVolumeDoesNotMatchOpinion()
                           : null;
             }
      }
}
