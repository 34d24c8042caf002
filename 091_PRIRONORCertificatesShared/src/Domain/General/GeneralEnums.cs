/*
 * Shared test enums. TestTypes is a bit-flag set, so Repeatability | Linearity equals 5; the
 * result and source enums use plain sequential values.
 */
using System;

namespace PRIRONOR.Certificates.Shared.Domain.General {
	public enum TestResult {
		NA,
		Failed,
		Warning,
		Passed
	}

	[Flags]
	public enum TestTypes {
		None = 0,
		Repeatability = 1 << 0,
		Eccentricity = 1 << 1,
		Linearity = 1 << 2,
		Sensitivity = 1 << 3
	}

	public enum TestSource {
		Spec,
		Import,
		AsFound,
		Manual
	}
}
