/*
 * Maps one imported weight into a weight set item, converting its nominal and conventional values
 * from the weight's own unit to milligrams and passing the source values along as well. It
 * overrides only the item step of WeightSetMapper and reuses the base class's injected converters
 * and providers. The weight id is keyed on the milligram nominal.
 */
#nullable disable
using System;

using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Weightsets.Imp
{
	/// <summary>
	/// Weight Set Mapper that converts nominal and conventional values to milligrams,
	/// keeping the source values alongside the converted ones.
	/// </summary>
	/// <seealso cref="WeightSetMapper" />
	internal sealed class AlignedUomNormalizedWeightSetMapper : WeightSetMapper
	{
		public const string Name = "AlignedUomNormalizedWeightSetMapper";

		protected override WeightSetItemObject MapWeightItem(string wsNumber, int weightNo, WeightSetDtoWeight weight)
		{
			var nominal = Convert.ToDecimal(weight.nominal);
			// Conventional stays null when the attribute was absent from the XML, and its
			// conversion below is then skipped.
			var conventional = weight.conventionalSpecified ? Convert.ToDecimal(weight.conventional) : default(decimal?);
			var uom = MassUnitOfMeasureConverter.Instance.ConvertToEnum(weight.uom);
			var convertedNominal = _unitConversion.Convert(nominal, uom, MassUnitOfMeasure.Milligram);

			var convertedConventional = conventional != null ?
				(decimal?)_unitConversion.Convert(conventional.Value, uom, MassUnitOfMeasure.Milligram)
				:
				null;

			// The id order falls back to the 1-based position when order is 0 or less; for
			// example, index 2 gives order 3. The nominal is converted a second time for the
			// converted slot, next to the source unit, the source nominal and the source
			// conventional.
			return WeightSetItemObject
						.Create(
							_unitConversion,
							_weightDetails,
							_uomConverter,
							_precisionProvider,
							PRIRONOR.Certificates.Shared.Types.WeightId.Create(wsNumber, convertedNominal, (weight.order > 0) ? weight.order : weightNo + 1).Value,
							_unitConversion.Convert(nominal, uom, MassUnitOfMeasure.Milligram),
							MassUnitOfMeasureConverter.Instance.ConvertToEnum(weight.uom),
							nominal,
							convertedConventional,
							conventional,
							Convert.ToDecimal(weight.uncertainty),
							Convert.ToDecimal(weight.tolerance),
							weight.weightBasket,
							weight.description).Value;
		}

		public AlignedUomNormalizedWeightSetMapper(
			IWeightUnitConversion unitConversion,
			IWeightDetailsProcess weightDetails,
			IEnumConverter<MassUnitOfMeasure> uomConverter,
			IPrecisionProvider precisionProvider)
			: base(unitConversion, weightDetails, uomConverter, precisionProvider)
		{ }
	}
}
