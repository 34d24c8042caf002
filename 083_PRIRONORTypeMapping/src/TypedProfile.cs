/*
 * An empty AutoMapper profile whose type argument CreateMapperFromTypedProfileFor filters by.
 */
namespace PRIRONOR.TypeMapping
{
    using global::AutoMapper;

    public class TypedProfile<T>:Profile
    {
        public TypedProfile()
        {
            
        }
    }
}
