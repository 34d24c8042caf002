// Stand-in for the MT.CastleWindsor.Extensions library (not served by NuGet): registers a settings
// interface whose properties read the application's appSettings.
using Castle.MicroKernel.Registration;
using MT.CastleWindsor.Extensions.Util;

namespace MT.CastleWindsor.Extensions.Config
{
    public static class AppSettingsRegistrationExtensions
    {
        public static ComponentRegistration<TService> FromAppSettings<TService>(this ComponentRegistration<TService> registration)
            where TService : class
        {
            return registration.UsingFactoryMethod(() => AppSettingsAdapter.Create<TService>());
        }
    }
}
