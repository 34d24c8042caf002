/*
 * Looks up AutoMapper profiles: all of them, those typed for T, or one by its type.
 */
using System.Collections.Generic;

namespace PRIRONOR.TypeMapping
{
    using global::AutoMapper;

    public interface IProfileResolver
    {
        IEnumerable<Profile> GetAllProfiles();

        IEnumerable<TypedProfile<T>> GetTypedProfileFor<T>();

        T GetProfile<T>() where T : Profile;

    }
}
