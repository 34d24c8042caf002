/*
 * A set of registrations: Register adds its types to the container it is given.
 */
namespace PRIRONOR.Certificates.Common.IoC
{
    public interface IRegistry
    {
        void Register(IContainer container);
    }
}
