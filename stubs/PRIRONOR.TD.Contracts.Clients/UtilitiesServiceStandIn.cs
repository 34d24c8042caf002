// Stand-in for the service-tool suite's local utilities server behind IUtilitiesService (not available here):
// an in-process service over the data folder. The signed-in user is this machine's user; drm.txt holds the
// user rights attributes, one "<user>|<attribute>|<value>" per line, a view's attribute as
// "<user>|<tool>|<view>|<attribute>|<value>"; the local folders lie under the data folder's appData. It issues no tokens.
using System;
using System.IO;
using System.Linq;
using PRIRONOR.Certificates.Common.UtilitiesService;

namespace PRIRONOR.TD.Contracts.Clients.StandIns
{
    public class UtilitiesServiceStandIn : IUtilitiesService
    {
        private readonly DataFolder _folder;

        public UtilitiesServiceStandIn() : this(DataFolder.FromSettings()) { }

        public UtilitiesServiceStandIn(DataFolder folder)
        {
            _folder = folder ?? throw new ArgumentNullException(nameof(folder));
        }

        public string GetDsmUserName() => Environment.UserName;

        public string GetUserAttributeFromDrm(string technicianNumber, string attributeName) => Attribute(technicianNumber, attributeName);

        public string GetViewAttributeFromDrm(string userName, ServiceTools serviceTool, string viewName, string attributeName) =>
            Attribute(userName, serviceTool + "|" + viewName + "|" + attributeName);

        public string GetLocalUserAppDataPath() => Folder("appData");
        public string GetLocalUserAppDataConfigPath() => Folder(Path.Combine("appData", "config"));
        public string GetLocalUserAppDataSetupPath() => Folder(Path.Combine("appData", "setup"));
        public string GetLocalDataRootPath() => _folder.Path;

        public string GenerateTokenFor(string serviceTool) =>
            throw new NotSupportedException("The utilities stand-in issues no validation tokens.");

        private string Folder(string name) => Directory.CreateDirectory(_folder.File(name)).FullName;

        private string Attribute(string user, string key)
        {
            var file = _folder.File("drm.txt");
            if (!File.Exists(file)) return null;
            var prefix = user + "|" + key + "|";
            return File.ReadAllLines(file)
                .Where(l => l.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                .Select(l => l.Substring(prefix.Length).Trim()).FirstOrDefault();
        }
    }
}
