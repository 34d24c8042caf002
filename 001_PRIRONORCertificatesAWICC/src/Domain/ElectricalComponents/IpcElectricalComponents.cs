/*
 * Holds six descriptive text values for the Ipc component, each kept non-null, non-empty and at
 * most 25 characters long. The checks live in the property setters, and the constructor assigns
 * through those setters, so a value that fails them stops construction just as it would reject a
 * later change.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

#nullable enable

namespace PRIRONOR.Certificates.AWICC.Domain.ElectricalComponents
{
	public class IpcElectricalComponents
	{
		// info
		private string _manufacturer;
		private string _model;
		private string _serialNumber;
		private string _operatingSystem;
		private string _osRevision;
		private string _appSoftwareVersion;

		/// <summary>
		/// Arguments are assigned in parameter order, so the first invalid one is the one reported.
		/// </summary>
		public IpcElectricalComponents(string manufacturer, string model, string serialNumber, string operatingSystem, string osRevision, string appSoftwareVersion)
		{
			Manufacturer = manufacturer;
			Model = model;
			SerialNumber = serialNumber;
			OperatingSystem = operatingSystem;
			OsRevision = osRevision;
			AppSoftwareVersion = appSoftwareVersion;
		}

		public string Manufacturer
		{
			get => _manufacturer;
			// Under NotLongerThan(25), a 25-character value passes and a 26-character one is
			// rejected; the other five setters apply the same rule.
			set => _manufacturer = value.RequireArgument(nameof(Manufacturer)).NotNullOrEmpty().NotLongerThan(25);
		}

		public string Model
		{
			get => _model;
			set => _model = value.RequireArgument(nameof(Model)).NotNullOrEmpty().NotLongerThan(25);
		}

		public string SerialNumber
		{
			get => _serialNumber;
			set => _serialNumber = value.RequireArgument(nameof(SerialNumber)).NotNullOrEmpty().NotLongerThan(25);
		}

		public string OperatingSystem
		{
			get => _operatingSystem;
			set => _operatingSystem = value.RequireArgument(nameof(OperatingSystem)).NotNullOrEmpty().NotLongerThan(25);
		}

		public string OsRevision
		{
			get => _osRevision;
			set => _osRevision = value.RequireArgument(nameof(OsRevision)).NotNullOrEmpty().NotLongerThan(25);
		}

		public string AppSoftwareVersion
		{
			get => _appSoftwareVersion;
			set => _appSoftwareVersion = value.RequireArgument(nameof(AppSoftwareVersion)).NotNullOrEmpty().NotLongerThan(25);
		}
	}
}
