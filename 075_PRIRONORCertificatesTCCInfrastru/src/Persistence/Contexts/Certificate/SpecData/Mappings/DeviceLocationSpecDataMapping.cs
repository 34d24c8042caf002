/*
 * Maps the device location's building, floor and room between TccSpecData.DeviceLocation and the
 * domain. Reading yields a DeviceLocationReadModel. Updating takes the DeviceLocationInfo value
 * object, so the read type and the written type differ.
 */
using System;

using NorreRo.Common.Infrastructure.SpecData;

using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.SpecData.Models;
using PRIRONOR.Certificates.TCC.Domain.Certificate.SpecData;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.SpecData.Mappings
{
    public class DeviceLocationSpecDataMapping :
        ISpecDataModelReader<TccSpecData, DeviceLocationReadModel>,
        ISpecDataModelUpdater<TccSpecData, DeviceLocationInfo>
    {
        public DeviceLocationReadModel Read(TccSpecData specData)
        {
            // A null spec data or a missing location section is read as null.
            if (specData?.DeviceLocation == null)
            {
                return null;
            }

            return new DeviceLocationReadModel(
                specData.DeviceLocation.Building,
                specData.DeviceLocation.Floor,
                specData.DeviceLocation.Room);
        }

        public void Update(TccSpecData specData, DeviceLocationInfo model)
        {
            if (specData == null)
            {
                throw new ArgumentNullException(nameof(specData));
            }

            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // The stored section is replaced entirely by the three values from the model.
            specData.DeviceLocation = new DeviceLocationSpecData
            {
                Building = model.Building,
                Floor = model.Floor,
                Room = model.Room
            };
        }
    }
}
