using System.Configuration;

namespace NorreRo.Core.Models
{
    /// <summary>
    /// Report flags read from the application settings IsPharmaEnabled, IsEpEnabled and
    /// IsUspEnabled; a missing or unreadable value is false.
    /// </summary>
    public class ReportAssignmentSettings : IReportAssignmentSettings
    {
        public bool IsPharmaEnabled { get; private set; }
        public bool IsEpEnabled { get; private set; }
        public bool IsUspEnabled { get; private set; }

        public static ReportAssignmentSettings Create()
        {
            return new ReportAssignmentSettings
            {
                IsPharmaEnabled = Read(nameof(IsPharmaEnabled)),
                IsEpEnabled = Read(nameof(IsEpEnabled)),
                IsUspEnabled = Read(nameof(IsUspEnabled))
            };
        }

        private static bool Read(string key)
        {
            return bool.TryParse(ConfigurationManager.AppSettings[key], out var value) && value;
        }
    }
}
