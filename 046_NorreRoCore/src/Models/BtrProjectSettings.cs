/*
 * Holds the single BTR flag ItrFunctionalityEnabled, which Initialize reads from
 * SettingsCollector.Instance under the BTR Settings view with key Setting1 and false as the last
 * argument. The protected constructor and setter leave Initialize or a subclass as the ways to
 * create it and set the flag.
 */
using System;
using NorreRo.Core.Processes.Implementations;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.Models
{
    [Serializable]
    public class BtrProjectSettings : IBtrProjectSettings
    {
        public const string BtrViewName = "BTR Settings";
        public const string ItrFeatureEnabledSetting = "Setting1";

        #region IBtrProjectSettings Members

        public bool ItrFunctionalityEnabled { get; protected set; }

        #endregion

        protected BtrProjectSettings()
        {
        }

        public static BtrProjectSettings Initialize()
        {
            var s = new BtrProjectSettings
                        {
                            ItrFunctionalityEnabled =
                                SettingsCollector.Instance.GetBoolNorreRoSetting(BtrViewName, ItrFeatureEnabledSetting,
                                                                                     false)
                        };

            return s;
        }
    }
}
