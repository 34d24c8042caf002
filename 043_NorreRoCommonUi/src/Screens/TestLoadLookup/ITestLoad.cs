/*
 * A test load that a lookup dialog can edit: a read-only flag and the current value, an async
 * update taking a nullable load and the chosen weights, and hooks for lookup activation and
 * deactivation.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.CommonUi.Screens.TestLoadLookup
{
	public interface ITestLoad
	{
		Boolean IsReadonly { get; }

		TestLoadDto TestLoad { get; }

		Task UpdateLoad(Decimal? load, IEnumerable<WeightId> weightIds, CancellationToken cancellationToken);

		void OnLookupActivated();

		void OnLookupDeactivated();
	}
}
