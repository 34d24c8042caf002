/*
 * Describes a newly created certificate, including its ID, sample flag, codes, service provider,
 * state and stages, and is published as a MediatR notification.
 */
using System.Collections.Generic;
using MediatR;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Storage.Application.Certificate.Events
{
    public class CertificateCreatedEvent : INotification
    {
        public string CertificateId { get; init; }
        public bool IsSample { get; init; }
        /// <summary>
        /// The creation handler in this document stores only the first of these codes.
        /// </summary>
        public IReadOnlyCollection<string> CertificateCodes { get; init; }
        public string ServiceProvider { get; init; }
        public CertificateState State { get; init; }
        public CertificateStages CertificateStages { get; init; }
    }
}
