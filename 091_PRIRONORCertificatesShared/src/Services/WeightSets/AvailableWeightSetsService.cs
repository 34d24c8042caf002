using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.TypeMapping;
using EquipmentKind = PRIRONOR.Certificates.Common.Models.EquipmentType;

namespace PRIRONOR.Certificates.Shared.Services.WeightSets
{
    /// <summary>
    /// The weight sets of the equipment register: each weight-set record is read into a weight-set
    /// entity (which checks its details) and handed on as a DTO. A record that fails to map is
    /// logged and left out, so one bad record does not hide the others.
    /// </summary>
    public class AvailableWeightSetsService : IAvailableWeightSetsService
    {
        private const string WeightSetMappingError = "Weight set mapping error for the equipment {0}";
        private readonly IArmService _armService;
        private readonly ITypeMapper _typeMapper;

        public AvailableWeightSetsService(IArmService armService, ITypeMapper typeMapper)
        {
            _armService = armService ?? throw new ArgumentNullException(nameof(armService));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public ILogger Logger { get; set; } = NullLogger.Instance;

        public async Task<WeightSetDto[]> GetAllWeightSets(CancellationToken cancellationToken)
        {
            var equipment = await _armService.GetAllEquipmentAsync().ConfigureAwait(false);

            cancellationToken.ThrowIfCancellationRequested();

            return (equipment ?? Array.Empty<Equipment>())
                .Where(x => x?.EquipmentType != null && x.EquipmentType.Id == (long)EquipmentKind.WeightSet)
                .Select(x =>
                {
                    try
                    {
                        return _typeMapper.Map<WeightSetEntity, WeightSetDto>(_typeMapper.Map<Equipment, WeightSetEntity>(x));
                    }
                    catch (Exception ex)
                    {
                        Logger.Warn(string.Format(CultureInfo.InvariantCulture, WeightSetMappingError, x.EquipmentNumber), ex);
                        return null;
                    }
                })
                .Where(x => x != null)
                .ToArray();
        }
    }
}
