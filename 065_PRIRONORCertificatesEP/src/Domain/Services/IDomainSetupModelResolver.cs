/*
 * Creates setup info objects for four test kinds: eccentricity, repeatability, linearity and
 * sensitivity. Each kind has an imported form and a regular form. Imported forms take the imported
 * certificate id as a string together with imported point types, while regular forms take a
 * TestSource instead. Every form takes a Guid id. ReleaseModel accepts any created object.
 */
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup;
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup.Impl;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup.Impl;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Setup;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Setup.Impl;
using PRIRONOR.Certificates.EP.Domain.Sensitivity.Setup;
using PRIRONOR.Certificates.EP.Domain.Sensitivity.Setup.Impl;
using PRIRONOR.Certificates.Shared.Enums;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.EP.Domain.Services
{
	public interface IDomainSetupModelResolver
	{
		EccentricityImportedTestSetupInfo CreateImportedEccentricitySetup(string certificateId, PlatformShape shape, Position loadReceptor, Guid id, EccentricityImportedTestSetupPointInfo point);
		EccentricityTestSetupInfo CreateEccentricitySetup(Guid id, TestSource source, PlatformShape shape, Position loadReceptor, EccentricityTestSetupPointInfo point);
		RepeatabilityImportedTestSetupInfo CreateImportedRepeatabilitySetup(string certificateId, string title, Guid id, RepeatabilityImportedTestSetupPointInfo point);
		RepeatabilityTestSetupInfo CreateRepeatabilitySetup(Guid id, TestSource source, string title, RepeatabilityTestSetupPointInfo point);
		/// <summary>
		/// Linearity takes a sequence of points, whereas every other kind takes one point.
		/// </summary>
		LinearityImportedTestSetupInfo CreateImportedLinearitySetup(string certificateId, Guid id, IEnumerable<LinearityImportedTestSetupPointInfo> points);
		LinearityTestSetupInfo CreateLinearitySetup(Guid id, TestSource source, IEnumerable<LinearityTestSetupPointInfo> points);
		/// <summary>
		/// Sensitivity reuses the linearity point types, matching ISensitivityTestSetupInfo.Point.
		/// </summary>
		SensitivityImportedTestSetupInfo CreateImportedSensitivitySetup(string certificateId, Guid id, LinearityImportedTestSetupPointInfo point);
		SensitivityTestSetupInfo CreateSensitivitySetup(Guid id, TestSource source, LinearityTestSetupPointInfo point);

		void ReleaseModel(object model);
	}
}
