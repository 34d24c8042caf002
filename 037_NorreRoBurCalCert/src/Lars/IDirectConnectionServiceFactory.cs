/*
 * Declares a factory whose CreateService method hands back an IDirectConnectionService.
 */
using NorreRo.CommonUi.Services;

namespace NorreRo.BurCalCert.Lars
{
    public interface IDirectConnectionServiceFactory
    {
        IDirectConnectionService CreateService();
    }
}
