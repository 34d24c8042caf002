/*
 * Turns an equipment record into a weight set entity by parsing its Details XML. The set's type,
 * class and weight system come from EquipmentAttribute elements looked up by Name and converted by
 * the injected enum converters. Each WeightDetail element becomes one weight item. A missing or
 * empty required value raises WeightSetDetailsValidationException, and the unit, weight-detail and
 * precision services are passed unchanged to every item's factory call.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Common.ArmService;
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

namespace PRIRONOR.Certificates.Shared.Infrastructure.WeightSets.Impl
{
    using Equipment = PRIRONOR.Certificates.Common.ArmService.Equipment;

    public class EquipmentToWeighsetMapper : ITypeMapper<Equipment, WeightSetEntity>
    {
        private readonly IEnumConverter<WeightSetClass> _weightSetClassConverter;
        private readonly IEnumConverter<WeightSetType> _weightSetTypeConverter;
        private readonly IEnumConverter<WeightSystem> _weightSystemConverter;
        private readonly IWeightUnitConversion _unitConversion;
        private readonly IWeightDetailsProcess _weightDetails;
        private readonly IEnumConverter<MassUnitOfMeasure> _uomConverter;
        private readonly IPrecisionProvider _precisionProvider;

        public EquipmentToWeighsetMapper(
            IEnumConverter<WeightSetClass> weightSetClassConverter,
            IEnumConverter<WeightSetType> weightSetTypeConverter,
            IEnumConverter<WeightSystem> weightSystemConverter,
            IWeightUnitConversion unitConversion,
            IWeightDetailsProcess weightDetails,
            IEnumConverter<MassUnitOfMeasure> uomConverter,
            IPrecisionProvider precisionProvider)
        {
            // Every dependency is required, so a null one fails at construction with
            // ArgumentNullException rather than later inside Map.
            _weightSetClassConverter = weightSetClassConverter ?? throw new ArgumentNullException(nameof(weightSetClassConverter));
            _weightSetTypeConverter = weightSetTypeConverter ?? throw new ArgumentNullException(nameof(weightSetTypeConverter));
            _weightSystemConverter = weightSystemConverter ?? throw new ArgumentNullException(nameof(weightSystemConverter));
            _unitConversion = unitConversion ?? throw new ArgumentNullException(nameof(unitConversion));
            _weightDetails = weightDetails ?? throw new ArgumentNullException(nameof(weightDetails));
            _uomConverter = uomConverter ?? throw new ArgumentNullException(nameof(uomConverter));
            _precisionProvider = precisionProvider ?? throw new ArgumentNullException(nameof(precisionProvider));
        }

        /// <summary>
        /// Checks run in this order, which decides the error a caller sees: null source, empty
        /// Details, malformed XML (XDocument.Parse throws XmlException), the three set attributes,
        /// then the per-item attributes.
        /// </summary>
        public WeightSetEntity Map(Equipment source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));

            if (string.IsNullOrEmpty(source.Details))
                throw new WeightSetDetailsValidationException("Missing details xml");

            var details = XDocument.Parse(source.Details);
            if (details.Root == null)
                throw new WeightSetDetailsValidationException("Missing details xml");

            // Each of these throws WeightSetDetailsValidationException if its EquipmentAttribute
            // is absent or empty; text that is present but unknown is left to the enum converter.
            var weightsetType = GetWeightSetType(details);
            var weightsetClass = GetWeightSetClass(details);
            var system = GetWeightSetSystem(details);

            try
            {
                // Items keep the XML order of the WeightDetail elements. An absent DateOfIssue
                // becomes DateTime.MinValue and an absent CalibrationDueDate becomes
                // DateTime.MaxValue, so the factory always receives concrete dates.
                var resultWeightSetCreation = WeightSetEntity.Create(
                    weightsetType,
                    weightsetClass,
                    system,
                    source.EquipmentNumber,
                    source.CertificateNumber,
                    source.DateOfIssue ?? DateTime.MinValue,
                    source.CalibrationDueDate ?? DateTime.MaxValue,
                    source.CalibrationLab,
                    source.Description1,
                    source.Description2,
                    source.SortOrder,
                    source.IsPrimary,
                    false,
                    details.Root
                        .Elements("WeightDetail")
                        .Select((it, i) => CreateWsItem(it, source.EquipmentNumber))
                        .ToList());
                // Reading Value of a failed CSharpFunctionalExtensions Result throws, so a
                // rejected entity surfaces as an exception rather than a returned failure.
                return resultWeightSetCreation.Value;
            }
            catch(Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Nominal, NominalUom, Order, Uncertainty and Tolerance are required; Conventional,
        /// IsWeightBasket and Description are optional. XmlConvert uses the invariant XML Schema
        /// format, so "0.5" parses under any culture while "0,5" fails.
        /// </summary>
        private WeightSetItemObject CreateWsItem(XElement weightDetailXElement, string equipmentNumber)
        {
            // Stays null, not zero, when Conventional is absent or empty.
            decimal? conventional = null;
            
            var conventionalStringValue = weightDetailXElement.Attribute("Conventional")?.Value;
            if (!string.IsNullOrEmpty(conventionalStringValue))
            {
                // The value passes through double precision before the cast to decimal.
                conventional = (decimal)XmlConvert.ToDouble(conventionalStringValue);
            }

            // Defaults to false. When the attribute is present, its text must be an XML boolean
            // (true, false, 1 or 0), otherwise XmlConvert throws FormatException.
            var isWeightBasket = false;
            var isWeightBasketStringValue = weightDetailXElement.Attribute("IsWeightBasket")?.Value;
            if (!string.IsNullOrEmpty(isWeightBasketStringValue))
            {
                isWeightBasket = XmlConvert.ToBoolean(isWeightBasketStringValue);
            }

            // The item id combines equipment number, nominal and Order; for example, Nominal="0.5"
            // and Order="3" on equipment E1 give the id for (E1, 0.5, 3). NominalUom is converted
            // through MassUnitOfMeasureConverter.Instance.
            var result = WeightSetItemObject.Create(
                _unitConversion,
                _weightDetails,
                _uomConverter,
                _precisionProvider,
                WeightId.Create(equipmentNumber, (decimal) XmlConvert.ToDouble(GetXAttributeValue(weightDetailXElement, "Nominal")), XmlConvert.ToInt32(GetXAttributeValue(weightDetailXElement, "Order"))).Value,
        (decimal)XmlConvert.ToDouble(GetXAttributeValue(weightDetailXElement, "Nominal")),
                MassUnitOfMeasureConverter.Instance.ConvertToEnum(GetXAttributeValue(weightDetailXElement, "NominalUom")),
                conventional,
        (decimal)XmlConvert.ToDouble(GetXAttributeValue(weightDetailXElement, "Uncertainty")),
         (decimal)XmlConvert.ToDouble(GetXAttributeValue(weightDetailXElement, "Tolerance")),
                    isWeightBasket,
                    weightDetailXElement.Attribute("Description")?.Value);

            // As in Map, a failed item result throws when Value is read, which aborts mapping of
            // the whole set.
            return result.Value;
        }

        /// <summary>
        /// An absent attribute and an empty value are treated alike, and both raise an error naming
        /// the attribute.
        /// </summary>
        private static string GetXAttributeValue(XElement element, string attributeName)
        {
            var xAttribute = element.Attribute(attributeName);
            if (string.IsNullOrEmpty(xAttribute?.Value))
                throw new WeightSetDetailsValidationException($"Missing attribute {attributeName} or value is empty");

            return xAttribute.Value;
        }

        /// <summary>
        /// Searches only the root's direct EquipmentAttribute children, and the first element with
        /// a matching Name wins. A missing element, a missing Value or an empty Value all raise the
        /// same error.
        /// </summary>
        private static string GetWsAttributeValue(XDocument details, string attributeName)
        {
            var stringValue = details.Root?.Elements("EquipmentAttribute")
                .FirstOrDefault(x => x.Attribute("Name")?.Value == attributeName)?
                .Attribute("Value")?.Value;
            if (string.IsNullOrEmpty(stringValue))
                throw new WeightSetDetailsValidationException($"{attributeName} attribute missing");

            return stringValue;
        }

        private WeightSystem GetWeightSetSystem(XDocument details)
        {
            return _weightSystemConverter.ConvertToEnum(GetWsAttributeValue(details, "WeightSystem"));
        }

        private WeightSetType GetWeightSetType(XDocument details)
        {
            return _weightSetTypeConverter.ConvertToEnum(GetWsAttributeValue(details, "WeightSetType"));
        }

        private WeightSetClass GetWeightSetClass(XDocument details)
        {
            return _weightSetClassConverter.ConvertToEnum(GetWsAttributeValue(details, "Class"));
        }
    }
}
