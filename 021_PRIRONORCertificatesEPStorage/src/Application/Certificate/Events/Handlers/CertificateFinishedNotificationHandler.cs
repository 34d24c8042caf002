/*
 * Completes the stored certificate when it finishes. It fills the settings from the technician
 * info, the tool version, a fixed work instruction number and a reference guideline chosen by
 * code. It then stamps the completion time and saves the certificate. Saving comes before the
 * retried submission to the ARM service queue, so the stored data is written even if the queue
 * call fails. The certificate must already have a code and device details.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Core.Utils;
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Storage.Application.Certificate.Events.Handlers;

public class CertificateFinishedNotificationHandler : UpdateStorageNotificationHandler<CertificateFinishedEvent>
{
    /// <summary>
    /// Reference guideline texts that are written into the settings, chosen by the certificate
    /// code.
    /// </summary>
    private const string EpReferenceGuideline = "Ph. Eur. General Chapter 2.1.7";
    private const string UspReferenceGuideline = "USP General Chapter 41";

    private readonly IArmService _armService;

    private readonly ITechnicianInfo _technicianInfo;

    private readonly IMachineTimeProvider _timeProvider;

    private readonly MiracalVersion _versionInfo;

    public CertificateFinishedNotificationHandler(IArmService armService,
        IStorageRegistry storageRegistry, ITechnicianInfo technicianInfo,
        IMachineTimeProvider timeProvider, MiracalVersion versionInfo) :
        base(storageRegistry)
    {
        _armService = armService ?? throw new ArgumentNullException(nameof(armService));
        _technicianInfo = technicianInfo ?? throw new ArgumentNullException(nameof(technicianInfo));
        _versionInfo = versionInfo ?? throw new ArgumentNullException(nameof(versionInfo));
        _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
    }

    protected override async Task DoUpdateStorage(CertificateFinishedEvent notification,
        IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
    {
        if (storageResolver == null)
        {
            throw new ArgumentNullException(nameof(storageResolver));
        }

        var cert = await storageResolver.Get(cancellationToken).ConfigureAwait(false);
        cert.Settings[SettingKeys.ShowStateProvinceKey] = _technicianInfo.ShowStateProvince;
        cert.Settings[SettingKeys.FormNumberKey] = _technicianInfo.PharmaSettings.FormNumber;
        cert.Settings[SettingKeys.WorkInstructionNumberKey] = "10000027820";
        cert.Settings[SettingKeys.ServiceToolVersionKey] = _versionInfo.Info.FileVersion;
        // The code is matched without regard to case: "ep" or "Ep" gives the Ph. Eur. text, "usp"
        // gives the USP text, and any other code gives an empty string. Code must be non-null
        // here.
        cert.Settings[SettingKeys.ReferenceGuidelineKey] = cert.Code.ToUpperInvariant() switch
        {
            "EP" => EpReferenceGuideline,
            "USP" => UspReferenceGuideline,
            _ => string.Empty
        };
        cert.Completed = _timeProvider.GetCurrentDateTime();

        // The settings and the completion time are persisted before queueing.
        await storageResolver.Set(cert, cancellationToken).ConfigureAwait(false);

        // The whole submission is retried. The location is read again on each attempt.
        await Retry.DoAsync(async () =>
        {
            string certificateId = cert.CertificateId;
            string certificateLocation = await storageResolver.GetLocation(cancellationToken).ConfigureAwait(false);
            string certificateCode = cert.Code;
            // There is no fallback here, unlike in the canceled handler, so Device must be set on
            // the certificate.
            long deviceId = cert.Device.DeviceId;

            // Passes true then false for the two flags, where the canceled handler passes false,
            // true.
            await _armService
                .SaveServiceDocumentQueueWithAlternateIdAsync(certificateId, certificateLocation, true, false, certificateCode, ServiceTools.MtCertEP, deviceId, serviceProvider: cert.ServiceProvider).ConfigureAwait(false);
        }).ConfigureAwait(false);
    }
}
