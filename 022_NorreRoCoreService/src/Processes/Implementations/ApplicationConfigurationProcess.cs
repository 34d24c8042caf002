/*
 * Exposes application settings from appSettings, parsing each one again on every property access.
 * It also holds the fallback timeouts that the client factories use.
 */
using System;
using System.Configuration;

namespace NorreRo.Core.Service.Processes.Implementations
{
    [Serializable]
    internal class ApplicationConfigurationProcess : IApplicationConfigurationProcess
    {
        internal static readonly TimeSpan DefaultConnectionTimeout = TimeSpan.FromMinutes(1);
        internal static readonly TimeSpan DefaultCommunicationTimeout = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Timeout is expected as minutes and seconds, so "02:30" gives 2 minutes 30 seconds. A
        /// missing or malformed value gives null, and the factories then use
        /// DefaultCommunicationTimeout.
        /// </summary>
        public TimeSpan? Timeout => TimeSpan.TryParseExact(
                ConfigurationManager.AppSettings["Timeout"],
                "mm\\:ss",
                null,
                out var timeSpan)
            ? timeSpan
            : null;

        public string ArmServiceUri => ConfigurationManager.AppSettings["ArmServiceUri"];
        public string UtilitiesServiceUri => ConfigurationManager.AppSettings["UtilitiesServiceUri"];
        public string DeviceServiceUri => ConfigurationManager.AppSettings["DeviceServiceUri"];

        /// <summary>
        /// int.Parse throws if the setting is missing or is not an integer, so a bad value surfaces
        /// when a default binding is built.
        /// </summary>
        public int MaxReceivedMessageSize =>
            int.Parse(ConfigurationManager.AppSettings["MaxReceivedMessageSize"]);

        public int MaxStringContentLength =>
            int.Parse(ConfigurationManager.AppSettings["MaxStringContentLength"]);
    }
}
