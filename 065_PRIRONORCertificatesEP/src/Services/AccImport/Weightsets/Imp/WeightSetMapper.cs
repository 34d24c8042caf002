/*
 * Converts a deserialized weight set DTO into a WeightSetEntity. The set type is resolved through
 * a fixed text lookup, the class through an enum converter and the weight system through enum
 * parsing. Map then hands each weight, with its zero-based index, to the virtual MapWeightItem, so
 * subclasses change only how items are built. Missing or unknown type or system text raises
 * WeightSetImportException. The injected converters and providers are kept in protected fields for
 * those overrides.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;

using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.TypeMapping;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Weightsets.Imp
{
	internal class WeightSetMapper : ITypeMapper<WeightSetDto, WeightSetEntity>
	{
		/// <summary>
		/// Keys match exactly and case-sensitively, including the spaces in the basket entry;
		/// MapWsType rejects any other type text.
		/// </summary>
		private static readonly Dictionary<string, WeightSetType> WeightSetTypeLookup = new Dictionary<string, WeightSetType>
		{
			{ "OIML", WeightSetType.OIML },
			{ "ASTM", WeightSetType.ASTM },
			{ "NIST", WeightSetType.NIST },
			{ "OIML Weight Basket", WeightSetType.OIML_WEIGHT_BASKET }
		};

		public WeightSetEntity Map(WeightSetDto source)
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}

			// Always marks the entity as imported (it comes from the imported certificate).
			// Weights must not be null, or Select throws.
			var entityResult =
				WeightSetEntity.Create(
					MapWsType(source.type),
					WeightSetClassEnumConverter
						.Instance
						.ConvertToEnum(source.@class),
					MapSystem(source.weightSystem),
					source.number,
					source.certNo,
					source.issued,
					source.calibrationDue,
					source.lab,
					source.descr1,
					source.descr2,
					null,
					source.primary,
					isImported: true,
					source.Weights.Select((WeightSetDtoWeight weight, int index) => MapWeightItem(source.number, index, weight)));

			return entityResult.Value;
		}

		/// <summary>
		/// The base item mapping keeps every value in the weight's own unit and keys the id on the
		/// unconverted nominal. The conventional value is null unless it was present in the XML,
		/// and an order of 0 or less is replaced by the 1-based position.
		/// </summary>
		protected virtual WeightSetItemObject MapWeightItem(string wsNumber, int weightNo, WeightSetDtoWeight weight)
		{
			return WeightSetItemObject
					.Create(
						_unitConversion,
						_weightDetails,
						_uomConverter,
						_precisionProvider,
						PRIRONOR.Certificates.Shared.Types.WeightId.Create(wsNumber, Convert.ToDecimal(weight.nominal), (weight.order > 0) ? weight.order : weightNo + 1).Value,
						Convert.ToDecimal(weight.nominal),
						MassUnitOfMeasureConverter.Instance.ConvertToEnum(weight.uom),
						weight.conventionalSpecified ? Convert.ToDecimal(weight.conventional) : default(decimal?),
						Convert.ToDecimal(weight.uncertainty),
						Convert.ToDecimal(weight.tolerance),
						weight.weightBasket,
						weight.description).Value;
		}

		private static WeightSystem MapSystem(string system)
		{
			if (string.IsNullOrEmpty(system))
			{
				throw new WeightSetImportException("Unable to convert weight set. Missing weight system.");
			}

			// Enum.TryParse is called without ignoreCase, so names must match a member's casing
			// exactly.
			if (!Enum.TryParse<WeightSystem>(system, out var weightSystem))
			{
				throw new WeightSetImportException($"Unable to convert value {system} to weight system.");
			}
			return weightSystem;
		}

		private static WeightSetType MapWsType(string type)
		{
			if (string.IsNullOrEmpty(type))
			{
				throw new WeightSetImportException("Unable to convert weight set. Missing type.");
			}

			if (!WeightSetTypeLookup.TryGetValue(type, out var wsType))
			{
				throw new WeightSetImportException($"Unable to convert value {type} to Weight Set type.");
			}
			return wsType;
		}

		/// <summary>
		/// Updating an existing entity is not supported; only the one-argument overload maps.
		/// </summary>
		public WeightSetEntity Map(WeightSetDto source, WeightSetEntity initial)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Protected so that subclass MapWeightItem overrides can build items with the same
		/// services.
		/// </summary>
		protected readonly IWeightUnitConversion _unitConversion;
		protected readonly IWeightDetailsProcess _weightDetails;
		protected readonly IEnumConverter<MassUnitOfMeasure> _uomConverter;
		protected readonly IPrecisionProvider _precisionProvider;

		public WeightSetMapper(
			IWeightUnitConversion unitConversion,
			IWeightDetailsProcess weightDetails,
			IEnumConverter<MassUnitOfMeasure> uomConverter,
			IPrecisionProvider precisionProvider)
		{
			// Each dependency is required; a null argument fails at construction rather than
			// during mapping.
			_unitConversion = unitConversion ?? throw new ArgumentNullException(nameof(unitConversion));
			_weightDetails = weightDetails ?? throw new ArgumentNullException(nameof(weightDetails));
			_uomConverter = uomConverter ?? throw new ArgumentNullException(nameof(uomConverter));
			_precisionProvider = precisionProvider ?? throw new ArgumentNullException(nameof(precisionProvider));
		}
	}
}
