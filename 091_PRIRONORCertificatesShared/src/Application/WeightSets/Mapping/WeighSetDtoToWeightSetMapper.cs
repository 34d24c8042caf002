/*
 * Converts a weight set DTO into a domain weight set entity, building each item through the domain
 * item factory with the four injected weight services. Map builds the item sequence with
 * MapElements and passes it, together with the DTO's header fields, to WeightSetEntity.Create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.ValueMap.EnumConverting;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.Shared.Application.WeightSets.Mapping
{
    public class WeighSetDtoToWeightSetMapper : ITypeMapper<WeightSetDto, WeightSetEntity>
    {
        private readonly IWeightUnitConversion _unitConversion;
        private readonly IWeightDetailsProcess _weightDetails;
        private readonly IEnumConverter<MassUnitOfMeasure> _uomConverter;
        private readonly IPrecisionProvider _precisionProvider;

        /// <summary>
        /// Every dependency is required: a null argument throws ArgumentNullException at
        /// construction time, so MapElements never runs with a missing service.
        /// </summary>
        public WeighSetDtoToWeightSetMapper(IWeightUnitConversion unitConversion, IWeightDetailsProcess weightDetails, IEnumConverter<MassUnitOfMeasure> uomConverter, IPrecisionProvider precisionProvider)
        {
            _unitConversion = unitConversion ?? throw new ArgumentNullException(nameof(unitConversion));
            _weightDetails = weightDetails ?? throw new ArgumentNullException(nameof(weightDetails));
            _uomConverter = uomConverter ?? throw new ArgumentNullException(nameof(uomConverter));
            _precisionProvider = precisionProvider ?? throw new ArgumentNullException(nameof(precisionProvider));
        }

        public WeightSetEntity Map(WeightSetDto source)
        {
            // A null DTO gives a null entity rather than an exception, so callers must be ready
            // for a null result.
            if (source is null)
            {
                return null;
            }

            // The DTO fields go to Create in the order its parameters expect, and the items come
            // from MapElements. The unwrapped Value is returned directly, with no further checks.
            var weightSetEntity = WeightSetEntity.Create(
                source.Type,
                source.Class,
                source.WeightSystem,
                source.WeightSetNumber,
                source.CertificateNumber,
                source.IssueDate,
                source.CalibrationDueDate,
                source.CalibrationLab,
                source.Description1,
                source.Description2,
                source.Order,
                source.IsPrimary,
                source.IsImported,
                MapElements(source.Items)
            ).Value;

            return weightSetEntity;
        }

        /// <summary>
        /// Select is deferred, so each item object is created only when the sequence is enumerated,
        /// and enumerating it again creates new objects. A null item collection makes Select throw
        /// ArgumentNullException.
        /// </summary>
        private IEnumerable<WeightSetItemObject> MapElements(IEnumerable<WeightSetItemDto> sourceItems)
        {
            return sourceItems.Select(weightSetItemDto =>
                WeightSetItemObject.Create(
                    _unitConversion,
                    _weightDetails,
                    _uomConverter,
                    _precisionProvider,
                    weightSetItemDto.WeightId,
                    weightSetItemDto.NominalInGrams,
                    weightSetItemDto.NominalUnitOfMeasure,
                    weightSetItemDto.CmvInGrams,
                    weightSetItemDto.UncertaintyInGrams,
                    weightSetItemDto.ToleranceInGrams,
                    weightSetItemDto.IsWeightBasket,
                    weightSetItemDto.Description).Value);
        }

        /// <summary>
        /// Mapping onto an existing entity is not offered; this overload always throws
        /// NotSupportedException.
        /// </summary>
        public WeightSetEntity Map(WeightSetDto source, WeightSetEntity initial)
        {
            throw new NotSupportedException();
        }
    }
}
