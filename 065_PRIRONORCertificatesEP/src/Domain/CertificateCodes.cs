/*
 * Bit flags for certificate codes that can be combined, for example EP | USP gives 6.
 */
using System;

namespace PRIRONOR.Certificates.EP.Domain
{
	[Flags]
	public enum CertificateCodes
	{
		None = 0,
		PHARMA = 1,
		EP = 2,
		USP = 4,
		JP = 8,
		IP = 16,
		CP = 32
	}
}
