/*
 * Maximum character lengths for device info fields: building, floor, room, model name, asset
 * number and manufacturer.
 */
namespace NorreRo.Common.Domain.Titrators.Devices {
	public static class DeviceInfoSectionValidation {
		public const int BuildingMaxLength = 20;
		public const int FloorMaxLength = 10;
		public const int RoomMaxLength = 10;
		public const int ModelNameMaxLength = 40;
		public const int AssetNumberMaxLength = 40;
		public const int ManufacturerMaxLength = 30;
	}
}
