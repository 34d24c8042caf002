/*
 * Resolves the certificate's domain models. It builds the certificate from its id, provider and
 * code; its test details; the tests model from the stage, selected test types, calibration date
 * and per-kind setups; and a repeatability test group. ReleaseModel accepts any resolved model as
 * an object.
 */
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup;
using PRIRONOR.Certificates.EP.Domain.Repeatability;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Setup;
using PRIRONOR.Certificates.EP.Domain.Sensitivity.Setup;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.EP.Domain.Services
{
	public interface IDomainModelResolver
	{
		EpCertificateModel ResolveCertificateModel(CertificateId certificateId, string serviceProvider, string certificateCode, IDomainEventDispatcher domainDispatcher, IAnyEventDispatcher dispatcher);
		TestDetailsModel ResolveTestDetailsModel(EpCertificateModel certModel, IDomainEventDispatcher domainDispatcher, IAnyEventDispatcher dispatcher);
		/// <summary>
		/// Repeatability setups arrive as an array, while each of the other test kinds takes a
		/// single setup.
		/// </summary>
		TestsModel ResolveTestsModel(CertificateStage stage, TestTypes selectedTestTypes, DateTimeOffset calibrationDate, IRepeatabilityTestSetupInfo[] repeatabilitySetup, IEccentricityTestSetupInfo eccentricitySetup, ILinearityTestSetupInfo linearitySetup, ISensitivityTestSetupInfo sensitivitySetup, IAnyEventDispatcher dispatcher);
		/// <summary>
		/// Takes a read-only collection of repeatability setups and only the any-event dispatcher.
		/// </summary>
		RepeatabilityTestGroupModel ResolveRepeatabilityTestGroupModel(CertificateStage stage, IReadOnlyCollection<IRepeatabilityTestSetupInfo> repeatabilitySetup, IAnyEventDispatcher domainEventDispatcher);
		void ReleaseModel(object model);
	}
}
