/*
 * Flags form of the stages, so Both (3) combines AsFound and AsLeft.
 */
using System;

namespace PRIRONOR.Certificates.Shared.Enums
{
    [Flags]
    public enum CertificateStages {
        None = 0,
        AsFound = 1,
        AsLeft = 2,
        Both = AsFound | AsLeft
    }
}
