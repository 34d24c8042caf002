/*
 * Certificate states with implicit values running from InProgress 0 to Canceled 3.
 */
namespace PRIRONOR.Certificates.Shared {
	public enum CertificateState {
		InProgress,
		Suspended,
		Finished,
		Canceled
	}
}
