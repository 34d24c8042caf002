/*
 * Reads ServiceToolName from the default application settings on each access.
 */
using NorreRo.Core.Properties;

namespace NorreRo.Core.Common
{
    public static class SettingsAccess
    {
        public static string ServiceToolName => Settings.Default.ServiceToolName;
    }
}
