/*
 * Event data for a certificate's selection change, carrying only whether it is now selected.
 */
using System;

namespace NorreRo.CommonUi.ScreenElements.ImportCertificate.Events
{
    public class CertificateSelectionChangedEventArgs : EventArgs
    {
        public bool IsSelected { get; }
        public CertificateSelectionChangedEventArgs(bool isSelected)
        {
            IsSelected = isSelected;
        }
    }
}
