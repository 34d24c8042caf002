/*
 * Holds a reading value with its range offset; Rollback puts both back onto a view model and does
 * nothing when that model is null.
 */
using System;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.Models.DataIntegrity.AuditRules;

public readonly record struct AuditedReading<T, TCertificate>(
	double Value,
	int Range)
	: IAuditedReading<T, TCertificate>
	where T : BaseTestViewModel<TCertificate>
	where TCertificate : IWeighingCertificate<
		ICertificateCustomer,
		ICertificateWeighingDevice,
		IWeighingSpecificationData
	>
{
	public void Rollback(BaseWeighingReadingViewModel<T, TCertificate> vm)
	{
		if (vm is null)
			return;
		// Each loop moves one range per call until the offsets match; for example, offset 0 with
		// Range 2 calls IncreaseRange twice.
		while (vm.GetRangeOffset() < this.Range)
			vm.IncreaseRange();
		while (vm.GetRangeOffset() > this.Range)
			vm.DecreaseRange();
		vm.Reading = this.Value;
	}
}
