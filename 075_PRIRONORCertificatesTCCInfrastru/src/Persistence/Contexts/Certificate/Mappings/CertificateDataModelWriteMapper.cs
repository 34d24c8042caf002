/*
 * Copies a TCC certificate aggregate into a CertificateDataModel for storage. The target is either
 * a new instance or a given model, which is changed in place and returned as an already-completed
 * task. Scalar fields are copied directly, and the state becomes two flags. Mode and component
 * type are converted by extension methods, while customer, calibration info and device are built
 * as new nested models. The only value taken from the given model's previous contents is the
 * device software version, read before the device is replaced.
 */
using PRIRONOR.Certificates.TCC.Domain.Certificate;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.Customer;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.Extensions;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.System.Extensions;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.TCC.Persistence.Models.Customer;
using PRIRONOR.Certificates.TCC.Persistence.Models.Devices;
using PRIRONOR.TypeMapping;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Extensions;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.Mappings
{
    /// <summary>
    /// Mapping between <see cref="TccCertificateAggregate"/> and <see cref="CertificateDataModel"/>.
    /// </summary>
    public class CertificateDataModelWriteMapper : IAsyncTypeMapper<TccCertificateAggregate, CertificateDataModel>
    {
        /// <inheritdoc />
        public Task<CertificateDataModel> MapAsync(TccCertificateAggregate source, CancellationToken cancellationToken)
        {
            // Starting from an empty model means there is no previous device, so SoftwareVersion
            // ends up null.
            return MapAsync(source, new CertificateDataModel(), cancellationToken);
        }

        /// <inheritdoc />
        public Task<CertificateDataModel> MapAsync(TccCertificateAggregate source, CertificateDataModel initial, CancellationToken cancellationToken)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            if (initial == null)
            {
                throw new ArgumentNullException(nameof(initial));
            }
            
            initial.Id = source.Id.Value;
            initial.CertificateCode = source.CertificateCode;
            initial.Customer = MapCustomer(source.Customer);
            initial.SystemTag = source.SystemTag;
            initial.ServiceProvider = source.ServiceProvider;
            initial.ServiceOrderNo = source.OrderNumber;
            initial.ServiceToolVersion = source.ServiceToolVersion;
            initial.TechnicianFullName = source.TechnicianFullName;
            initial.AssignmentContactData = source.AssignmentContactData;
            initial.Memo = source.Memo;
            initial.CalibrationInfo = MapCalibrationInfo(source.CalibrationInfo);
            // State becomes two flags: Completed gives Completed true and Cancelled false,
            // Cancelled the reverse, and any other state leaves both false.
            initial.Cancelled = source.State == Shared.Enums.CertificateState.Cancelled;
            initial.Completed = source.State == Shared.Enums.CertificateState.Completed;
            // An undefined mode throws ArgumentException here. By then the fields above are
            // already written into initial, so a caller's model can be left partly updated.
            initial.CertificateMode = source.CertificateMode.ToDataModel();
            // This must run after nothing else has replaced initial.CertificateDevice, because
            // MapDevice reads the previous device's SoftwareVersion from it before the new device
            // is assigned.
            initial.CertificateDevice = MapDevice(initial, source.Device);
            return Task.FromResult(initial);
        }

        private static CertificateDeviceDataModel MapDevice(CertificateDataModel initial, EvaDevice device)
        {
            if (initial == null)
            {
                throw new ArgumentNullException(nameof(initial));
            }

            // A null device throws only after every other field of initial has been assigned.
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            // SoftwareVersion is the only property not taken from the aggregate: it is copied from
            // the model's existing device, or is null when there was none.
            return new CertificateDeviceDataModel
            {
                Id = device.DeviceId.Value,
                ComponentId = device.ComponentId.Value,
                ComponentType = device.ComponentType.ToDataModel(),
                ModelName = device.ModelName,
                SerialNumber = device.SerialNumber,
                AssetNumber = device.AssetNumber,
                Manufacturer = device.Manufacturer,
                SoftwareVersion = initial.CertificateDevice?.SoftwareVersion
            };
        }

        private static CustomerDataModel MapCustomer(CustomerEntity source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            
            // Names and Addresses are copied into new arrays, so later changes to the entity's
            // collections do not reach the data model. A missing contact still produces a
            // ContactDetails object, with every field null.
            return new CustomerDataModel
            {
                Id = source.Id.Value,
                Names = source.Names.ToArray(),
                Addresses = source.Addresses.ToArray(),
                City = source.City,
                PostalCode = source.PostalCode,
                StateProvince = source.StateProvince,
                Country = source.Country,
                ContactDetails = new CustomerContactDataModel
                {
                    Name = source.CustomerContact?.Name,
                    Phone = source.CustomerContact?.Phone,
                    Email = source.CustomerContact?.Email?.Value,
                    ServiceOrderNo = source.CustomerContact?.ServiceOrderNo
                }
            };
        }

        private static CalibrationInfoDataModel MapCalibrationInfo(CalibrationInfoObject source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            
            // Certification dates go through LocalDateTime, which converts them to the machine's
            // local time and drops the offset. For example, 10:00+02:00 becomes 08:00 on a machine
            // running at UTC. Null dates stay null.
            return new CalibrationInfoDataModel
            {
                NextCertificationDate = source.NextCertificationDate,
                IssuedDate = source.IssuedDate,
                Remarks = source.Remarks,
                DeviceCalibrationInfo = source.DeviceCalibrationInfo
                    .Select(dci => new DeviceCalibrationInfoDataModel
                    {
                        ComponentId = dci.ComponentId.Value,
                        AsFoundCertificationDate = dci.AsFoundCertificationDate?.LocalDateTime,
                        AsLeftCertificationDate = dci.AsLeftCertificationDate?.LocalDateTime
                    })
                    .ToReadOnlyCollection()
            };
        }
    }
}
