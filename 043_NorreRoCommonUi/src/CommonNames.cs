/*
 * Groups string keys into nested static classes for headers, screen elements and screens, so
 * callers refer to a key through a constant rather than a literal. Being const, each value is
 * copied into any assembly that uses it at compile time, so changing one needs those assemblies
 * rebuilt.
 */
namespace NorreRo.CommonUi
{
	public static class CommonNames
	{
		public static class Headers
		{
			public const string DefaultCertificateHeader = "DEFAULT-CERTIFICATE-HEADER";
		}

		public static class ScreenElements
		{
			public const string WeighingDeviceDetails = "WEIGHING-DEVICE-DETAILS-ELEMENT";

			public const string DeviceLocation = "DEVICE-LOCATION-ELEMENT";

			public const string TemperatureInfo = "TEMPERATURE-INFO-ELEMENT";

			public const string WeightsThumbnail = "WEIGHTS-THUMBNAIL-ELEMENT";

			public const string WeighingDeviceDisplayMode = "WEIGHING-DEVICE-DISPLAY-MODE";

			public const string WeighingDeviceTestConditions = "WEIGHING-DEVICE-TEST-CONDITIONS";

			public const string Repeatability = "REPEATABILITY-ELEMENT";
		}

		public static class Screens
		{
			public const string Init = "INIT-SCREEN";

			public const string InitResume = "INIT-RESUME-SCREEN";

			public const string TestEquipment = "TEST-EQUIPMENT";
		}
	}
}
