/*
 * Builds lookup models for one weight or one weight set, each given the test load's unit; the
 * weight model also takes whether it starts selected.
 */
using System;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.TD.Contracts.Devices.Enums;
using NorreRo.CommonUi.Screens.TestLoadLookup.ViewModel;

namespace NorreRo.CommonUi.Screens.TestLoadLookup
{
	public interface ILookupWeightModelFactory
	{
		LookupWeightModel CreateWeightModel(WeightSetDto weightSet, WeightSetItemDto weight, Boolean isSelected, MassUnitOfMeasure testLoadUoM);

		LookupWeightSetModel CreateWeightSetModel(WeightSetDto weightSet, MassUnitOfMeasure testLoadUoM);
	}
}
