using System;
using MediatR;

namespace PRIRONOR.Certificates.EP.Storage.Application.CalibrationNotes.Events
{
    /// <summary>
    /// Notification raised when the calibration notes of a certificate are set.
    /// </summary>
    public class CalibrationNotesSetEvent : INotification
    {
        public DateTime? NextCertificateDate { get; init; }

        public string Remarks { get; init; }
    }
}
