// Stand-in for the MT.CastleWindsor.Extensions library (not served by NuGet): builds a dictionary
// adapter over the appSettings of the running program's configuration file (keys follow the
// interface's KeyPrefix/Key attributes).
using System.Configuration;
using Castle.Components.DictionaryAdapter;

namespace MT.CastleWindsor.Extensions.Util
{
    public static class AppSettingsAdapter
    {
        private static readonly DictionaryAdapterFactory Factory = new DictionaryAdapterFactory();

        public static T Create<T>() where T : class
        {
            return Factory.GetAdapter<T>(ConfigurationManager.AppSettings);
        }
    }
}
