using System.Collections.Generic;
using System.Reflection;

namespace PRIRONOR.TypeMapping.AutoMapper
{
    using global::AutoMapper;

    /// <summary>
    /// Builds one configuration from all profiles at construction and shares its mapper.
    /// </summary>
    public class AutoMapperFactory:IAutoMapperFactory
    {
        private readonly IMapper _mapper;

        public AutoMapperFactory(IEnumerable<Profile> profiles)
        {
            // Profiles are enumerated once here; later additions to the sequence are not seen.
            var config = new MapperConfiguration(c =>
            {
                // .NET 7+ gives Enumerable private generic helpers (MaxInteger, MaxFloat) that AutoMapper 8 would
                // close over any element type and fail on: only the public extension methods are mapped from.
                ((List<MethodInfo>)((global::AutoMapper.Configuration.IProfileConfiguration)c).SourceExtensionMethods).RemoveAll(m => !m.IsPublic);
                foreach (var profile in profiles)
                    c.AddProfile(profile);
            });
            _mapper = config.CreateMapper();
        }

        public IMapper CreateMapper()
        {
            // Always the same instance, never a fresh one.
            return _mapper;
        }
    }
}
