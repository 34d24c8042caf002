/*
 * Rebuilds a TCC certificate aggregate from a stored certificate record. Read splits the record
 * into candidates for the certificate and its device, the customer, the customer contact, the
 * device location and the memo. It passes them to TccCertificateAggregate.Create together with the
 * injected id validator and specification factory. Calibration info is applied only after creation
 * has succeeded, and its result joins the same chain. The private helpers only copy fields, so
 * every rule about the data is decided by the aggregate.
 */
using System.Linq;
using Castle.Core.Logging;

using NorreRo.Common.Domain.Titrators.Devices.Candidates;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;

using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.TCC.Domain.Certificate;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Candidates;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.TCC.Persistence.Models.Devices;

using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Models;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests.CoulometerBoards;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.Mappings
{
    /// <summary>
    /// Reads one CertificateDataModel into a TccCertificateAggregate that is restored as a resumed
    /// certificate, not started as a new one.
    /// </summary>
    public class CertificateDataModelReadMapper : DataModelReader<CertificateDataModel, TccCertificateAggregate>
    {
        private readonly ILogger _logger;
        private readonly ICertificateIdValidator _certificateIdValidator;
        /// <summary>
        /// Passed to Create along with the id validator, so both are used each time a record is
        /// read.
        /// </summary>
        private readonly ISpecificationFactory _specFactory;

        public CertificateDataModelReadMapper(ILogger logger, ICertificateIdValidator certificateIdValidator,
            ISpecificationFactory specFactory)
        {
            // Each dependency passes through ThrowIfNull, and the value it returns is stored, so a
            // missing dependency fails at construction and not during a later Read.
            _logger = logger.ThrowIfNull(nameof(logger));
            _certificateIdValidator = certificateIdValidator.ThrowIfNull(nameof(certificateIdValidator));
            _specFactory = specFactory.ThrowIfNull(nameof(specFactory));
        }

        /// <summary>
        /// Builds the certificate as a resumed one from the record's sections; as with the system
        /// reader, a record the specifications reject surfaces as an exception.
        /// </summary>
        public override TccCertificateAggregate Read(CertificateDataModel source)
        {
            // The record must also carry Customer, Customer.ContactDetails and CertificateDevice,
            // because the helpers dereference them directly; only DeviceLocation and
            // CalibrationInfo may be null.
            source.ThrowIfNull(nameof(source));

            // The candidates are built before Create runs, so a record with missing mandatory
            // sections throws while the candidates are being built, before any validation happens.
            return TccCertificateAggregate.Create(new ResumeCertificateCandidate
            {
                Certificate = GetCertificateCandidate(source),
                Customer = GetCustomerCandidate(source),
                CustomerContact = GetCustomerContactCandidate(source),
                DeviceLocation = GetDeviceLocationCandidate(source),
                Memo = GetMemoCandidate(source)
            }, _certificateIdValidator, _specFactory)
                .Check(certificate => certificate.SetCalibrationInfo(GetCalibrationInfoCandidate(source)))
                .Value;
        }

        /// <summary>
        /// The final screen's stored remarks, dates and per-device certification dates (the write
        /// mapper keeps the device dates as local times).
        /// </summary>
        private static CalibrationInfoCandidate GetCalibrationInfoCandidate(CertificateDataModel source)
        {
            // A record without calibration info is read from a freshly constructed
            // CalibrationInfoDataModel, so its defaults reach the aggregate in place of a null
            // candidate.
            var info = source.CalibrationInfo ?? new CalibrationInfoDataModel();
            return new CalibrationInfoCandidate
            {
                NextCertificationDate = info.NextCertificationDate,
                IssuedDate = info.IssuedDate,
                Remarks = info.Remarks,
                DeviceCalibrationInfo = info.DeviceCalibrationInfo
                    .Select(d => new DeviceCalibrationInfoCandidate
                    {
                        ComponentId = d.ComponentId,
                        AsFoundCertificationDate = d.AsFoundCertificationDate,
                        AsLeftCertificationDate = d.AsLeftCertificationDate
                    })
                    .ToReadOnlyCollection()
            };
        }

        private static CertificateCandidate GetCertificateCandidate(CertificateDataModel source)
        {
            source.ThrowIfNull(nameof(source));

            // CertificateId comes from the record's Id, ServiceOrder from ServiceOrderNo, and the
            // device's DeviceId from CertificateDevice.Id.
            return new CertificateCandidate
            {
                CertificateId = source.Id,
                CertificateCode = source.CertificateCode,
                AssignmentContactData = source.AssignmentContactData,
                ServiceOrder = source.ServiceOrderNo,
                ServiceProvider = source.ServiceProvider,
                ServiceToolVersion = source.ServiceToolVersion,
                TechnicianFullName = source.TechnicianFullName,
                SystemTag = source.SystemTag,
                CertificateDevice = new CertificateDeviceCandidate
                {
                    ComponentId = source.CertificateDevice.ComponentId,
                    DeviceId = source.CertificateDevice.Id,
                    ModelName = source.CertificateDevice.ModelName,
                    SerialNumber = source.CertificateDevice.SerialNumber,
                    Manufacturer = source.CertificateDevice.Manufacturer,
                    AssetNumber = source.CertificateDevice.AssetNumber,
                    SoftwareVersion = source.CertificateDevice.SoftwareVersion
                }
            };
        }

        private static CustomerCandidate GetCustomerCandidate(CertificateDataModel source)
        {
            source.ThrowIfNull(nameof(source));

            // Names and Addresses are handed over as read-only collections built from the stored
            // lists.
            return new CustomerCandidate
            {
                CustomerId = source.Customer.Id,
                Names = source.Customer.Names.ToReadOnlyCollection(),
                Addresses = source.Customer.Addresses.ToReadOnlyCollection(),
                City = source.Customer.City,
                PostalCode = source.Customer.PostalCode,
                StateProvince = source.Customer.StateProvince,
                Country = source.Customer.Country,
            };
        }

        private static CustomerContactCandidate GetCustomerContactCandidate(CertificateDataModel source)
        {
            source.ThrowIfNull(nameof(source));

            // The contact carries its own ServiceOrderNo, read from Customer.ContactDetails,
            // separate from the certificate's ServiceOrder.
            return new CustomerContactCandidate
            {
                Name = source.Customer.ContactDetails.Name,
                Phone = source.Customer.ContactDetails.Phone,
                Email = source.Customer.ContactDetails.Email,
                ServiceOrderNo = source.Customer.ContactDetails.ServiceOrderNo
            };
        }

        private static MemoCandidate GetMemoCandidate(CertificateDataModel source)
        {
            source.ThrowIfNull(nameof(source));

            // The whole memo is the single stored string.
            return new MemoCandidate
            {
                InternalMemo = source.Memo
            };
        }

        private static DeviceLocationCandidate GetDeviceLocationCandidate(CertificateDataModel source)
        {
            source.ThrowIfNull(nameof(source));
            // The null-conditional reads turn a record with no location into a candidate whose
            // Building, Floor and Room are all null.
            return new DeviceLocationCandidate
            {
                Building = source.DeviceLocation?.Building,
                Floor = source.DeviceLocation?.Floor,
                Room = source.DeviceLocation?.Room
            };
        }
    }
}
