using System.Configuration;
using PRIRONOR.Certificates.Common.Models.FsmSettings;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Services
{
    /// <summary>
    /// The service provider's values printed on the reports, read from the application settings
    /// under the property names; a missing text is empty and a missing flag is false.
    /// </summary>
    public sealed class ServiceProviderReportSettings : IServiceProviderReportSettings
    {
        public string Title { get; private set; }
        public string ReportAddress1 { get; private set; }
        public string ReportAddress2 { get; private set; }
        public string ReportAddress3 { get; private set; }
        public string ReportAddress4 { get; private set; }
        public bool ISO9001 { get; private set; }
        public string ISO9001Year { get; private set; }
        public bool ISO17025 { get; private set; }
        public string Company { get; private set; }
        public string ServiceAddress1 { get; private set; }
        public string ServiceAddress2 { get; private set; }
        public string ServiceAddress3 { get; private set; }
        public string ServiceAddress4 { get; private set; }
        public string DateTimeFormat { get; private set; }
        public string DateFormat { get; private set; }
        public string TimeFormat { get; private set; }

        public static ServiceProviderReportSettings Initialize() =>
            new ServiceProviderReportSettings
            {
                Title = Text(nameof(Title)),
                ReportAddress1 = Text(nameof(ReportAddress1)),
                ReportAddress2 = Text(nameof(ReportAddress2)),
                ReportAddress3 = Text(nameof(ReportAddress3)),
                ReportAddress4 = Text(nameof(ReportAddress4)),
                ISO9001 = Flag(nameof(ISO9001)),
                ISO9001Year = Text(nameof(ISO9001Year)),
                ISO17025 = Flag(nameof(ISO17025)),
                Company = Text(nameof(Company)),
                ServiceAddress1 = Text(nameof(ServiceAddress1)),
                ServiceAddress2 = Text(nameof(ServiceAddress2)),
                ServiceAddress3 = Text(nameof(ServiceAddress3)),
                ServiceAddress4 = Text(nameof(ServiceAddress4)),
                DateTimeFormat = Text(nameof(DateTimeFormat)),
                DateFormat = Text(nameof(DateFormat)),
                TimeFormat = Text(nameof(TimeFormat))
            };

        private static string Text(string key) => ConfigurationManager.AppSettings[key] ?? string.Empty;

        private static bool Flag(string key) => bool.TryParse(ConfigurationManager.AppSettings[key], out var value) && value;
    }
}
