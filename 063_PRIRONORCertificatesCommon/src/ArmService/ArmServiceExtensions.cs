using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.Common.ArmService
{
    /// <summary>
    /// The equipment screens keep their favourites as a map from equipment id to "favourite";
    /// the registry takes them as equipment items.
    /// </summary>
    public static class ArmServiceExtensions
    {
        public static void SaveFavoriteEquipment(this IArmService armService, IDictionary<long, bool> favorites)
        {
            armService.SaveFavoriteEquipment(favorites.Select(x => new Equipment { Id = x.Key, IsFavorite = x.Value }).ToArray());
        }
    }
}
