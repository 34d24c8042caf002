/*
 * Event data carrying one certificate, typed by a generic parameter so handlers get the concrete
 * certificate type without casting.
 */
using PRIRONOR.Certificates.Common.Models;
using System;

namespace NorreRo.Core.ViewModels
{
    public class SavedEventArgs<TCertificate> : EventArgs where TCertificate : IBaseCertificate
    {
        public SavedEventArgs(TCertificate certificate)
        {
            Certificate = certificate;
        }

        public TCertificate Certificate { get; }
    }
}
