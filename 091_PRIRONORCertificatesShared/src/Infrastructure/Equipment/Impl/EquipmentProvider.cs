/*
 * Fetches all equipment from the ARM service, keeps the requested equipment types and maps each
 * item to TEquipment. Items whose mapping fails are logged and dropped. Filtering and mapping run
 * lazily, when the caller enumerates the returned sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using EquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.Shared.Infrastructure.Equipment.Impl
{
    public class EquipmentProvider<TEquipment> : IEquipmentProvider<TEquipment>
        where TEquipment : class
    {
        private readonly IArmService _armService;
        /// <summary>
        /// Converts service equipment records to TEquipment. It is the only step in GetEquipment
        /// that can fail per item without failing the whole call.
        /// </summary>
        private readonly ITypeMapper<Common.ArmService.Equipment, TEquipment> _typeMapper;

        /// <summary>
        /// Defaults to a logger that discards output, so mapping failures pass silently unless a
        /// logger is assigned.
        /// </summary>
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public EquipmentProvider(IArmService armService, ITypeMapper<Common.ArmService.Equipment, TEquipment> typeMapper)
        {
            _armService = armService ?? throw new ArgumentNullException(nameof(armService));
            _typeMapper = typeMapper;
        }

        /// <summary>
        /// Because types is a params array, a call with no types passes an empty array and returns
        /// equipment of every type.
        /// </summary>
        public async Task<IEnumerable<TEquipment>> GetEquipment(CancellationToken cancellationToken,
            params EquipmentType[] types)
        {
            // All equipment is fetched first and filtered in memory, so the service call does not
            // depend on the requested types.
            var all = await _armService.GetAllEquipmentAsync().ConfigureAwait(true);

            // An empty types array keeps every item. Otherwise the item's type id is converted by
            // GetEquipmentType, and an undefined id throws ArgumentException when the sequence is
            // enumerated.
            return all.Where(x => types?.Length == 0 || types.Contains(GetEquipmentType((int)x.EquipmentType.Id)))
                .Select(x =>
                {
                    // A mapping exception is logged with the equipment number and yields null, and
                    // the null is removed by the Where that follows.
                    try
                    {
                        return _typeMapper.Map(x);
                    }
                    catch (Exception e)
                    {
                        Logger.Error("Couldn't map Equipment " + x.EquipmentNumber, e);
                        return null;
                    }
                }).Where(x => x != null);
        }

        /// <summary>
        /// Rejects ids that are not defined in EquipmentType instead of producing an out-of-range
        /// enum value.
        /// </summary>
        private static EquipmentType GetEquipmentType(int id)
        {
            if (!Enum.IsDefined(typeof(EquipmentType), id))
            {
                throw new ArgumentException("id is not in range of available equipment types");
            }

            return (EquipmentType) id;
        }
    }
}
