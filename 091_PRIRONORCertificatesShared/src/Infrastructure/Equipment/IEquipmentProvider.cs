/*
 * Fetches equipment of a reference type asynchronously, for the equipment types passed as params.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared.Infrastructure.Equipment
{
    public interface IEquipmentProvider<TEquipment>
        where TEquipment : class
    {
        Task<IEnumerable<TEquipment>> GetEquipment(CancellationToken cancellationToken, params Common.Models.EquipmentType[] types);
    }
}
