/*
 * Carries a certificate's ID base with its previous and current code sets, so a handler can work
 * out which codes were added or removed.
 */
using System.Collections.Generic;
using MediatR;

namespace PRIRONOR.Certificates.EP.Storage.Application.Certificate.Events
{
    public class CertificateCodesSetEvent : INotification
    {
        public string CertificateIdBase { get; init; }
        public IReadOnlyCollection<string> OldCodes { get; init; }
        public IReadOnlyCollection<string> Codes { get; init; }
    }
}
