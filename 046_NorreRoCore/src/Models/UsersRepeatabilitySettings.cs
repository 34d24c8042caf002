using System;
using NorreRo.Core.Processes.Implementations;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.Models
{
    /// <summary>
    /// The repeatability test settings of one certificate kind (accredited ACC, non-accredited ACC,
    /// CTR), read from the "ACC Settings" view under the keys that AccProjectSettings names.
    /// </summary>
    [Serializable]
    public class UsersRepeatabilitySettings : IUsersRepeatabilitySettings
    {
        public string CertCode { get; set; }
        public int DefaultNumberOfTest { get; set; }
        public bool IsAccredited { get; set; }
        public bool SkipAsFoundRepeatability { get; set; }
        public bool SkipRepeatability { get; set; }
        public bool FixRepeatabilityTestPoints { get; set; }

        public static UsersRepeatabilitySettings CreatAccreditedAccRepeatabilitySettings() =>
            Create("ACC", true, AccProjectSettings.AccreditedAccDefaultNumberRepeatabilityTestsSetting,
                AccProjectSettings.AccreditedAccSkipAsFoundRepeatabilitySetting, null);

        public static UsersRepeatabilitySettings CreatNonAccreditedAccRepeatabilitySettings() =>
            Create("ACC", false, AccProjectSettings.NonAccreditedAccDefaultNumberRepeatabilityTestsSetting,
                AccProjectSettings.NonAccreditedAccSkipAsFoundRepeatabilitySetting, null);

        public static UsersRepeatabilitySettings CreatCtrRepeatabilitySettings() =>
            Create("CTR", false, AccProjectSettings.CtrDefaultNumberRepeatabilityTestsSetting,
                AccProjectSettings.CtrSkipAsFoundRepeatabilitySetting, AccProjectSettings.CtrSkipRepeatabilitySetting);

        private static UsersRepeatabilitySettings Create(string certCode, bool isAccredited, string defaultNumberSetting,
            string skipAsFoundSetting, string skipSetting)
        {
            var settings = SettingsCollector.Instance;
            return new UsersRepeatabilitySettings
            {
                CertCode = certCode,
                IsAccredited = isAccredited,
                DefaultNumberOfTest = settings.GetIntNorreRoSetting(AccProjectSettings.AccViewName, defaultNumberSetting).GetValueOrDefault(),
                SkipAsFoundRepeatability = settings.GetBoolNorreRoSetting(AccProjectSettings.AccViewName, skipAsFoundSetting),
                SkipRepeatability = skipSetting != null && settings.GetBoolNorreRoSetting(AccProjectSettings.AccViewName, skipSetting)
            };
        }
    }
}
