/*
 * Maps a weighing device entity onto BTR specification data, filling the device identity fields
 * and the location. It either creates a new object or writes into one the caller supplies.
 */
using System;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices;
using PRIRONOR.Certificates.BTR.Domain.SpecData;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BTR.Application.SpecData.Mapping
{
    public class SpecDataDeviceTypeMapper : ITypeMapper<WeighingDeviceEntity, BtrSpecData>
    {
        private readonly ITypeMapper _typeMapper;

        #region Constructor
        /// <summary>
        /// The general type mapper is required, and null throws ArgumentNullException.
        /// </summary>
        public SpecDataDeviceTypeMapper(ITypeMapper typeMapper)
        {
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }
        #endregion

        public BtrSpecData Map(WeighingDeviceEntity source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));

            var output = new BtrSpecData
            {
                DeviceId = source.Id.Value,
                DeviceClass  = source.Class.ToString(),
                DeviceUnitOfMeasure = source.UnitOfMeasure.ToString(),
                Location = _typeMapper.Map<DeviceLocationObject, DeviceLocationSpec>(source.Location)
            };
            return output;
        }

        /// <summary>
        /// Overwrites the four device fields on initial and returns that same instance, so other
        /// fields of initial, such as a basic test set elsewhere, stay as they were.
        /// </summary>
        public BtrSpecData Map(WeighingDeviceEntity source, BtrSpecData initial)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (initial == null) throw new ArgumentNullException(nameof(initial));
            
            initial.DeviceId = source.Id.Value;
            initial.DeviceClass = source.Class.ToString();
            initial.DeviceUnitOfMeasure = source.UnitOfMeasure.ToString();
            initial.Location = _typeMapper.Map<DeviceLocationObject, DeviceLocationSpec>(source.Location);

            return initial;
        }
    }
}
