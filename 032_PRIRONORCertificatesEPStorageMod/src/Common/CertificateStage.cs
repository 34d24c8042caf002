/*
 * CertificateStages combines stages as bits, with Both being 3; CertificateStage names a single
 * stage or the joined one.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

[System.Flags]
public enum CertificateStages {
    None = 0,
    AsFound = 1 << 0,
    AsLeft = 1 << 1,
    Both = AsFound | AsLeft
}

public enum CertificateStage {
    None,
    AsFound,
    AsLeft,
    JoinedAsFoundAsLeft
}
