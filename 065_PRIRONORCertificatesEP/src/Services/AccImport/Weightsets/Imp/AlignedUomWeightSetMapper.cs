/*
 * Maps one imported weight into a weight set item, keeping nominal, conventional and unit as they
 * came from the source. Only the weight id uses the nominal converted to milligrams. It overrides
 * only the item step of WeightSetMapper and relies on the base class's injected converters and
 * providers.
 */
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
	/// Weight Set Mapper that builds weight ids from nominal values converted to milligrams.
	/// </summary>
	internal sealed class AlignedUomWeightSetMapper : WeightSetMapper
	{
		public const string Name = "AlignedUomWeightSetMapper";

		public const string AlignedUomsModelVersionFrom = "3.27.0";

		protected override WeightSetItemObject MapWeightItem(
			string wsNumber,
			int weightNo,
			WeightSetDtoWeight weight)
		{
			var nominal = Convert.ToDecimal(weight.nominal);
			var conventional = weight.conventionalSpecified ? Convert.ToDecimal(weight.conventional) : default(decimal?);
			var uom = MassUnitOfMeasureConverter.Instance.ConvertToEnum(weight.uom);
			// Used only for the id, so weights given in different units are keyed in one unit; for
			// example, a 1 g weight is keyed by its milligram value rather than by 1.
			var convertedNominal = _unitConversion.Convert(nominal, uom, MassUnitOfMeasure.Milligram);

			// The unconverted nominal and conventional each fill two slots of the item, and an
			// order of 0 (the value when the attribute is absent) falls back to the 1-based
			// position.
			return WeightSetItemObject
					.Create(
						_unitConversion,
						_weightDetails,
						_uomConverter,
						_precisionProvider,
						PRIRONOR.Certificates.Shared.Types.WeightId.Create(wsNumber, convertedNominal, (weight.order > 0) ? weight.order : weightNo + 1).Value,
						nominal,
						MassUnitOfMeasureConverter.Instance.ConvertToEnum(weight.uom),
						nominal,
						conventional,
						conventional,
						Convert.ToDecimal(weight.uncertainty),
						Convert.ToDecimal(weight.tolerance),
						weight.weightBasket,
						weight.description).Value;
		}

		public AlignedUomWeightSetMapper(
			IWeightUnitConversion unitConversion,
			IWeightDetailsProcess weightDetails,
			IEnumConverter<MassUnitOfMeasure> uomConverter,
			IPrecisionProvider precisionProvider)
			: base(unitConversion, weightDetails, uomConverter, precisionProvider)
		{ }
	}
}
