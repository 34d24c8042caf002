/*
 * Decides by name whether a resource dictionary may be registered.
 */
namespace NorreRo.Engine
{
    public interface IResourceDictionaryFilter
    {
        bool CanRegisterDictionary(string dictionaryName);
    }
}
