/*
 * Checks that the devices known to the devices query repository match the devices listed in an
 * import summary's certificate data, comparing serial numbers as ordered sequences. The repository
 * is read first, and the comparison in Match runs only if that read succeeds. Any failure, whether
 * from the read or from a mismatch, becomes a secondary-devices opinion.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ReadModels;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Reviewers
{
      public class CertificateSecondaryDevicesReviewer : AsyncReviewer<CertificateImportSummary<CertificateDataModel>>
      {
             private readonly IDevicesQueryRepository _deviceRepository;

             public CertificateSecondaryDevicesReviewer(IDevicesQueryRepository deviceRepository)
             {
                    _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
             }

             public async override Task<Opinion> ExpressOpinion(CertificateImportSummary<CertificateDataModel> context, CancellationToken cancellationToken)
             {
                    // Bind skips Match when the device read fails, so a null context is caught
                    // only in Match after a successful read; after a failed read it yields the
                    // opinion instead of throwing.
                    var result = await _deviceRepository.GetDeviceReadModels(cancellationToken)
                         .Bind(devices => Match(devices, context))
                         .ConfigureAwait(false);

                    return result.IsFailure
                         ? new CertificateSecondaryDevicesDoNotMatchOpinion()
                         : null;
             }

             /// <summary>
             /// Returns a success result when the serial numbers match and a failure otherwise, so
             /// the caller handles a mismatch and a repository failure in one case.
             /// </summary>
             private static async Task<Result<Unit, IValidationState>> Match(
                 IReadOnlyCollection<DeviceReadModel> devices,
                 CertificateImportSummary<CertificateDataModel> context)
             {
                   if (context is null)
                          throw new ArgumentNullException(nameof(context));

                   var certData = await context.CertificateData
                          .ConfigureAwait(false);

                   var left = from device in devices
                         select device.SerialNumber.Value;

                   // Missing certificate data or a missing device collection counts as no devices,
                   // so it matches only when the repository returns no devices.
                   var right = from ctxDevice in certData?.DeviceCollection?.Devices ?? Enumerable.Empty<Persistence.Storage.Devices.DeviceDataModel>()
                         select ctxDevice.SerialNumber;

                   // SequenceEqual checks count, values and order: serials [A, B] against [A, B]
                   // match, while [B, A] or [A] do not.
                   return left.SequenceEqual(right)
                         ? ValidationStateBuilder.Pure()
                         : ValidationStateBuilder.Zero();
             }
      }
}
