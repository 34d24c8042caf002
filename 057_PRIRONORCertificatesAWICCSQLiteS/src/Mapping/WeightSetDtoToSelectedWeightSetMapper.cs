/*
 * Converts a WeightSetDto into the SelectedWeightSet storage model. The type, class and
 * weight-system enums become strings, while the dates, certificate, lab, descriptions, order and
 * primary flag are copied as they are. Each DTO item becomes a WeightSetItem through MapWeights
 * and is appended to the result's Weights collection in source order.
 * SelectedWeightSetToWeightSetMapper parses these strings back with the matching converters.
 */
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.TypeMapping;
using PRIRONOR.ValueMap.EnumConverting;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Mapping
{
    /// <summary>
    /// Преобразует объект типа <see cref="WeightSetDto"/> в объект типа <see cref="SelectedWeightSet"/>
    /// </summary>
    public class WeightSetDtoToSelectedWeightSetMapper
        : ITypeMapper<WeightSetDto, SelectedWeightSet>
    {
        /// <summary>
        /// The type and class converters write the set's type and class strings, and the mass unit
        /// converter writes each item's nominal unit as its Uom string.
        /// </summary>
        private readonly IEnumConverter<WeightSetType> _weightSetTypeConverter;
        private readonly IEnumConverter<WeightSetClass> _weightSetClassConverter;
        private readonly IEnumConverter<MassUnitOfMeasure> _massUnitOfMeasureConverter;

        /// <summary>
        /// Инициализирует объект <see cref="WeightSetDtoToSelectedWeightSetMapper"/>
        /// </summary>
        /// <param name="weightSetTypeConverter"></param>
        /// <param name="weightSetClassConverter"></param>
        public WeightSetDtoToSelectedWeightSetMapper(
            IEnumConverter<WeightSetType> weightSetTypeConverter,
            IEnumConverter<WeightSetClass> weightSetClassConverter,
            IEnumConverter<MassUnitOfMeasure> massUnitOfMeasureConverter)
        {
            _weightSetTypeConverter = weightSetTypeConverter;
            _weightSetClassConverter = weightSetClassConverter;
            _massUnitOfMeasureConverter = massUnitOfMeasureConverter;
        }

        #region Implementation of ITypeMapper<in WeightSetDto,out SelectedWeightSet>

        /// <summary>Maps the specified source.</summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        public SelectedWeightSet Map(WeightSetDto source)
        {
            // Property names differ between the two models; for example, CertificateNumber becomes
            // CertNumber and WeightSetNumber becomes WSNumber. The weight system uses the shared
            // WeightSystemConverter.Instance.
            SelectedWeightSet result = new SelectedWeightSet
            {
                Type = _weightSetTypeConverter.ConvertToString(source.Type),
                CalibrationDue = source.CalibrationDueDate,
                CalibrationLab = source.CalibrationLab,
                CertNumber = source.CertificateNumber,
                Class = _weightSetClassConverter.ConvertToString(source.Class),
                Description1 = source.Description1,
                Description2 = source.Description2,
                Issued = source.IssueDate,
                Order = source.Order,
                IsPrimary = source.IsPrimary,
                System = WeightSystemConverter.Instance.ConvertToString(source.WeightSystem),
                WSNumber = source.WeightSetNumber
            };

            // Weights is filled by Add rather than assigned, so it must already be a non-null
            // collection once SelectedWeightSet is constructed. This loop also runs the deferred
            // MapWeights sequence exactly once.
            foreach (WeightSetItem item in MapWeights(source.Items))
            {
                result.Weights.Add(item);
            }

            return result;
        }

        private IEnumerable<WeightSetItem> MapWeights(IEnumerable<Shared.Domain.WeightSets.Dto.WeightSetItemDto> sourceItems)
        {
            // All weight values are taken from the DTO in grams, while Uom records the nominal
            // unit of measure. WSNumber comes from each item's own WeightId.WeightSetNumber.Value,
            // and WeightNumber from its WeightNo.
            return sourceItems.Select(item => new WeightSetItem()
            {
                Conventional = item.CmvInGrams,
                Description = item.Description,
                IsWeightBasket = item.IsWeightBasket,
                Nominal = item.NominalInGrams,
                Tolerance = item.ToleranceInGrams,
                Uncertainty = item.UncertaintyInGrams,
                Uom = _massUnitOfMeasureConverter.ConvertToString(item.NominalUnitOfMeasure),
                WSNumber = item.WeightId.WeightSetNumber.Value,
                WeightNumber = item.WeightId.WeightNo
            });
        }

        #endregion
    }
}
