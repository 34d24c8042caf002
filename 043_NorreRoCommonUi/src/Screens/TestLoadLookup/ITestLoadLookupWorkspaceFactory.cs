/*
 * Creates a lookup workspace from a selected-weight-sets query, the target load with its unit, a
 * read-only flag and the weights chosen before the lookup opens; Release takes the created
 * workspace back.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace NorreRo.CommonUi.Screens.TestLoadLookup
{
	public interface ITestLoadLookupWorkspaceFactory
	{
		ITestLoadLookupWorkspace CreateWorkspace(GetSelectedWeightSetsQuery getWeightSetsQuery,
		                                         Decimal testLoad,
		                                         MassUnitOfMeasure testLoadUoM,
		                                         Boolean isReadonly,
		                                         IEnumerable<WeightId> originalSelectedWeights);

		void Release(ITestLoadLookupWorkspace workspace);
	}
}
