/*
 * Builds AutoMapper mappers from all resolved profiles, from profiles of one type, or from
 * TypedProfile<T> instances.
 */
namespace PRIRONOR.TypeMapping
{
    using global::AutoMapper;

    public interface IProfileAutoMapperFactory
    {
        IMapper CreateMapperFromAllProfiles();

        IMapper CreateMapperFrom<TProfile>() where TProfile : Profile;

        IMapper CreateMapperFromTypedProfileFor<T>();
    }
}
