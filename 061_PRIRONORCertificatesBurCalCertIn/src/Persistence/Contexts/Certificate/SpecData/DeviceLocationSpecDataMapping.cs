/*
 * Moves a device location between the specification data and the domain. Read turns the stored
 * location into a read model, and Update replaces the stored location with one built from a domain
 * value.
 */
using NorreRo.Common.Infrastructure.SpecData;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.SpecData;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
using System;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Certificate.SpecData
{
    public class DeviceLocationSpecDataMapping : ISpecDataModelReader<BurCalCertSpecData, DeviceLocationReadModel>,
        ISpecDataModelUpdater<BurCalCertSpecData, DeviceLocationInfo>
    {
        public DeviceLocationReadModel Read(BurCalCertSpecData specData)
        {
            // A missing specification object and a missing location both give null, so callers get
            // no read model rather than one with empty fields.
            if (specData?.DeviceLocation == null)
            {
                return null;
            }

            return new DeviceLocationReadModel(specData.DeviceLocation.Building, specData.DeviceLocation.Floor, specData.DeviceLocation.Room);
        }

        public void Update(BurCalCertSpecData specData, DeviceLocationInfo model)
        {
            if (specData == null)
            {
                throw new ArgumentNullException(nameof(specData));
            }

            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // A new location object is assigned, so the earlier one is replaced whole, not merged
            // field by field.
            specData.DeviceLocation = new DeviceLocationSpecData
            {
                Building = model.Building,
                Floor = model.Floor,
                Room = model.Room
            };
        }
    }
}
