/*
 * Supplies the AutoMapper IMapper used by the generic mappers and by the facades' fallback.
 */
namespace PRIRONOR.TypeMapping
{
    using global::AutoMapper;

    public interface IAutoMapperFactory
    {
        IMapper CreateMapper();

    }

}
