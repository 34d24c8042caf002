using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Mappings;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Devices;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Devices
{
   /// <summary>
   /// Mapping extensions for the Devices Aggregates and Candidates
   /// </summary>
   public static class DevicesDataModelExtensions
   {
      /// <summary>
      /// Returns an INSTANCE of <see cref="DeviceCandidate"/>.
      /// </summary>
      /// <exception cref="System.ArgumentNullException">Parameter cannot be null</exception>
      public static DeviceCandidate ToCandidate(this DeviceDataModel device)
      {
         // A null device fails here with a named ArgumentNullException before any property is
         // read.
         device.ThrowIfNull(nameof(device));

         // The data model's model, asset number and manufacturer are grouped into the editable
         // details candidate; the location stored with the device is read back with it.
         return new DeviceCandidate(device.DeviceId,
                                    device.SerialNumber,
                                    device.ComponentType.FromDataModel(),
                                    device.SoftwareVersion,
                                    new DeviceEditableDetailsCandidate(device.Model,
                                                                       device.AssetNumber,
                                                                       device.Manufacturer),
                                    new NorreRo.Common.Domain.Titrators.Devices.Candidates.DeviceLocationCandidate(device.Building, device.Floor, device.Room));
      }

      /// <summary>
      /// Returns an INSTANCE of <see cref="DeviceDataModel"/>.
      /// </summary>
      /// <exception cref="System.ArgumentNullException">Parameter cannot be null</exception>
      public static DeviceDataModel ToDataModel(this DsmDevice device)
      {
         // The guard comes first because the identifier, serial number and details are all
         // dereferenced unconditionally.
         device.ThrowIfNull(nameof(device));

         // Location and software version are optional on the domain side. GetValueOrDefault gives
         // null when they are absent, so Building, Floor and Room stay null instead of throwing.
         return new DeviceDataModel
         {
            DeviceId = device.DsmId.Value,
            SerialNumber = device.SerialNumber.Value,
            ComponentType = device.ComponentType.ToDataModel(),
            AssetNumber = device.Details.AssetNumber,
            Manufacturer = device.Details.Manufacturer,
            Model = device.Details.Model,
            Building = device.Location.GetValueOrDefault()?.Building,
            Floor = device.Location.GetValueOrDefault()?.Floor,
            Room = device.Location.GetValueOrDefault()?.Room,
            SoftwareVersion = device.SoftwareVersion.GetValueOrDefault()
         };
      }

      /// <summary>
      /// Returns an INSTANCE of <see cref="DeviceDataModel"/>.
      /// </summary>
      /// <exception cref="System.ArgumentNullException">Parameter cannot be null</exception>
      public static DeviceDataModel ToDataModel(this ManuallyEnteredDevice device)
      {
         // A null device is rejected before its values are unwrapped.
         device.ThrowIfNull(nameof(device));

         // A manually entered device has no DSM identifier, location or software version, so those
         // fields are left at their defaults. Missing optional details become null through
         // GetValueOrDefault.
         return new DeviceDataModel
         {
            SerialNumber = device.SerialNumber.Value,
            ComponentType = device.ComponentType.ToDataModel(),
            AssetNumber = device.AssetNumber.GetValueOrDefault(),
            Manufacturer = device.Manufacturer.GetValueOrDefault(),
            Model = device.Model.GetValueOrDefault()
         };
      }
   }
}
