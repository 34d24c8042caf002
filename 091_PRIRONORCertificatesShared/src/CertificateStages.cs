/*
 * Flags enum with implicit values 0 to 3, so Both (3) equals AsFound | AsLeft.
 */
using System;

namespace PRIRONOR.Certificates.Shared {
	[Flags]
	public enum CertificateStages {
		None, AsFound, AsLeft, Both
	}
}
