/*
 * Builds AutoMapper mappers from profiles that an IProfileResolver supplies: either all of them,
 * or only those of a given runtime type. Each call creates a new MapperConfiguration and mapper,
 * so nothing is cached between calls.
 */
using System.Linq;

namespace PRIRONOR.TypeMapping.AutoMapper
{
    public class ProfileAutoMapperFactory: IProfileAutoMapperFactory
    {
        private readonly IProfileResolver _profileResolver;

        public ProfileAutoMapperFactory(IProfileResolver profileResolver)
        {
            _profileResolver = profileResolver;
        }

        public global::AutoMapper.IMapper CreateMapperFromAllProfiles()
        {
            var config = new global::AutoMapper.MapperConfiguration(c =>
            {
                foreach (var profile in _profileResolver.GetAllProfiles())
                    c.AddProfile(profile);
            });
            return config.CreateMapper();
        }

        public global::AutoMapper.IMapper CreateMapperFrom<TProfile>() where TProfile : global::AutoMapper.Profile
        {
            var config = new global::AutoMapper.MapperConfiguration(c =>
            {
                // OfType keeps profiles whose runtime type is TProfile or derives from it. If none
                // match, the resulting mapper has no maps.
                foreach (var profile in _profileResolver.GetAllProfiles().OfType<TProfile>())
                    c.AddProfile(profile);
            });
            return config.CreateMapper();
        }


        public global::AutoMapper.IMapper CreateMapperFromTypedProfileFor<T>()
        {
            var config = new global::AutoMapper.MapperConfiguration(c =>
            {
                // Only TypedProfile<T> instances or its subclasses are added, so profiles built
                // for other type arguments are left out.
                foreach (var profile in _profileResolver.GetAllProfiles().OfType<TypedProfile<T>>())
                    c.AddProfile(profile);
            });
            return config.CreateMapper();
        }
    }
}
