/*
 * Records a device's configuration checks twice, as found and as left, along with the ids of the
 * entry screens. Each snapshot holds pass/fail/NA results for zero setting, tare, floating weight,
 * sleep mode and manual entries, plus flags for which kinds of tare are present.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.Models
{
	public class DeviceConfiguration
	{
		public class DeviceConfigurationResults
		{
			public PassFailNA? ZeroSettingManual { get; set; }

			public PassFailNA? ZeroSettingSemiAuto { get; set; }

			public PassFailNA? ZeroSettingAuto { get; set; }

			public PassFailNA? ZeroSettingInitial { get; set; }

			public PassFailNA? TareWorking { get; set; }

			public PassFailNA? FloatingWeight { get; set; }

			public PassFailNA? SleepMode { get; set; }

			public PassFailNA? ManualEntries { get; set; }

			public bool AdditiveTare { get; set; }

			public bool AutoTare { get; set; }

			public bool KeyboardTare { get; set; }

			public bool PercentageTare { get; set; }

			public bool PlatterTare { get; set; }

			public bool ProgrammedTare { get; set; } 

			public bool Passed
			{
				get
				{
					// A null result never equals Fail, so an unanswered check counts as passing.
					// For example, all null gives true, while a single Fail gives false. The tare
					// flags play no part in this result.
					return ZeroSettingManual != PassFailNA.Fail && ZeroSettingSemiAuto != PassFailNA.Fail &&
						ZeroSettingAuto != PassFailNA.Fail && ZeroSettingInitial != PassFailNA.Fail &&
						SleepMode != PassFailNA.Fail && TareWorking != PassFailNA.Fail &&
						FloatingWeight != PassFailNA.Fail && ManualEntries != PassFailNA.Fail;
				}
			}
		}

		public DeviceConfiguration()
		{
			// Only the id list is created here; both result snapshots stay null until they are
			// assigned.
			DeviceConfigurationScreenIds = new List<int>();
		}

		[XmlArrayItem("DeviceConfigurationScreenId")]
		public List<int> DeviceConfigurationScreenIds { get; set; }

		public DeviceConfigurationResults DeviceConfigurationAsFound { get; set; }

		public DeviceConfigurationResults DeviceConfigurationAsLeft { get; set; }
	}
}
