/*
 * Rebuilds a domain WeightSetEntity from a stored SelectedWeightSet, undoing the string
 * conversions done by WeightSetDtoToSelectedWeightSetMapper. Map turns the stored type, class and
 * weight-system strings back into enums and maps each stored weight into a WeightSetItemObject. It
 * passes all of them to WeightSetEntity.Create and returns the Value of that result.
 */
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.TypeMapping;
using PRIRONOR.ValueMap.EnumConverting;
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Mapping
{
    public class SelectedWeightSetToWeightSetMapper
        : ITypeMapper<SelectedWeightSet, WeightSetEntity>
    {
        /// <summary>
        /// Each enum converter turns a stored string back into its enum. The mass unit converter is
        /// used twice per weight: to parse Uom, and as a dependency handed to
        /// WeightSetItemObject.Create.
        /// </summary>
        private readonly IEnumConverter<WeightSetType> _weightSetTypeConverter;
        private readonly IEnumConverter<WeightSetClass> _weightSetClassConverter;
        private readonly IEnumConverter<MassUnitOfMeasure> _massUnitOfMeasureConverter;
        private readonly IWeightUnitConversion _unitConversion;
        private readonly IWeightDetailsProcess _weightDetails;
        private readonly IPrecisionProvider _precisionProvider;

        public SelectedWeightSetToWeightSetMapper(
            IEnumConverter<WeightSetType> weightSetTypeConverter,
            IEnumConverter<WeightSetClass> weightSetClassConverter,
            IEnumConverter<MassUnitOfMeasure> massUnitOfMeasureConverter,
            IWeightUnitConversion unitConversion,
            IWeightDetailsProcess weightDetails,
            IPrecisionProvider precisionProvider)
        {
            _weightSetTypeConverter = weightSetTypeConverter;
            _weightSetClassConverter = weightSetClassConverter;
            _massUnitOfMeasureConverter = massUnitOfMeasureConverter;
            _unitConversion = unitConversion ?? throw new ArgumentNullException(nameof(unitConversion));
            _weightDetails = weightDetails ?? throw new ArgumentNullException(nameof(weightDetails));
            _precisionProvider = precisionProvider ?? throw new ArgumentNullException(nameof(precisionProvider));
        }

        public WeightSetEntity Map(SelectedWeightSet source)
        {
            // MapElements is deferred. The weight items are built only when WeightSetEntity.Create
            // enumerates the sequence, and again on any further enumeration.
            var weightItems = MapElements(source.Weights);
            // Arguments are passed by position in the order Create declares them. The System
            // string goes through the shared WeightSystemConverter.Instance rather than an
            // injected converter.
            return WeightSetEntity.Create(
                 _weightSetTypeConverter.ConvertToEnum(source.Type),
                 _weightSetClassConverter.ConvertToEnum(source.Class),
                 WeightSystemConverter.Instance.ConvertToEnum(source.System),
                 source.WSNumber,
                 source.CertNumber,
                 source.Issued,
                 source.CalibrationDue,
                 source.CalibrationLab,
                 source.Description1,
                 source.Description2,
                 source.Order,
                 source.IsPrimary,
                 false,
                 weightItems
            ).Value;
        }

        private IEnumerable<WeightSetItemObject> MapElements(ICollection<WeightSetItem> weights)
        {
            return weights.Select(weight =>
            {
                // Each item gets its WeightId from the stored set number, nominal value and weight
                // number, and the Value of that result is used directly. Nominal, conventional,
                // uncertainty and tolerance are passed through unchanged, and the unit enum is
                // parsed from Uom.
                return WeightSetItemObject.Create(
                    _unitConversion,
                    _weightDetails,
                    _massUnitOfMeasureConverter,
                    _precisionProvider,
                    WeightId.Create(weight.WSNumber, weight.Nominal, weight.WeightNumber).Value,
                    weight.Nominal,
                    _massUnitOfMeasureConverter.ConvertToEnum(weight.Uom),
                    weight.Conventional,
                    weight.Uncertainty,
                    weight.Tolerance,
                    weight.IsWeightBasket,
                    weight.Description
                ).Value;
            });
        }
    }
}
