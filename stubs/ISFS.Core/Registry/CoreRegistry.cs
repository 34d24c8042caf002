// Stand-in for the ISFS.Core library (not served by any registry): only the members this program calls.
namespace ISFS.Core.Registry
{
    /// <summary>
    /// The library's own registrations. Nothing in this program resolves a service of the library
    /// itself, so the stand-in registers none.
    /// </summary>
    public class CoreRegistry : IContainerRegistry
    {
        public void Register(IContainer container)
        {
        }
    }
}
