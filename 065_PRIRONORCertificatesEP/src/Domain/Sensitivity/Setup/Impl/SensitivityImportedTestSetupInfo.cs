/*
 * Validates and holds setup data for an imported sensitivity test. The single point must fit the
 * device's capacity range, and the certificate id must pass the imported-certificate validator
 * before any property is set. Source is fixed to Import.
 */
using System;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup.Impl;
using PRIRONOR.Certificates.EP.Domain.Validators;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Sensitivity.Setup.Impl
{
	public class SensitivityImportedTestSetupInfo : ISensitivityImportedTestSetupInfo
	{
		public string CertificateId { get; }
		public Guid Id { get; }
		public TestType Type { get; }
		public TestSource Source => TestSource.Import;
		public ILinearityTestSetupPointInfo Point { get; }


		internal SensitivityImportedTestSetupInfo(
			string certificateId, Guid id,
			LinearityImportedTestSetupPointInfo point,
			IWeighingDeviceRepository deviceRepository,
			IImportedCertificateIdValidator certificateIdValidator)
		{
			if (point == null) throw new ArgumentNullException(nameof(point));
			if (deviceRepository == null) throw new ArgumentNullException(nameof(deviceRepository));
			if (certificateIdValidator == null) throw new ArgumentNullException(nameof(certificateIdValidator));

			// Blocks synchronously on the repository to get the device model used for the capacity
			// check.
			var deviceModel = deviceRepository.GetDeviceModel().GetAwaiter().GetResult();
			// A zero load passes here; only negative loads are rejected.
			if (point.Load < 0)
				throw new DomainValidationException($"Sensitivity point of {point.Load} value is below allowable values");

			// A missing tare counts as 0, and load plus tare may equal the maximum: with a
			// capacity of 100, load 100 and no tare passes, while load 100 with tare 1 throws.
			if (point.Load + point.Tare.GetValueOrDefault() > deviceModel.GetDeviceMaxCapacity())
				throw new DomainValidationException($"Sensitivity point of {point.Load} value with tare {point.Tare} is above allowable values");

			// Runs synchronously; a failing validation stops construction before the id is
			// checked.
			certificateIdValidator.Validate(certificateId).GetAwaiter().GetResult();
			CertificateId = certificateId;
			Id = id.RequireArgument().MustNot(x => x == Guid.Empty, "Id of imported test cannot be empty");
			Type = TestType.Sensitivity;

			Point = point;
		}
	}
}
