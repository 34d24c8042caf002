/*
 * Checks an imported certificate id of the form techid-index-date-type and throws
 * DomainValidationException at the first rule it breaks. The date must parse as MMddyy, and the
 * type must be a known ACC certificate type that is neither a sample nor a worksheet, looked up in
 * CertificateTypeProvider.Default. The work is synchronous and the method returns an already
 * completed task.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;

namespace PRIRONOR.Certificates.EP.Domain.Validators.Impl
{
    public class ImportedCertificateIdValidator : IImportedCertificateIdValidator
    {
        /// <summary>
        /// techid and index cannot hold hyphens and date is exactly six digits, so the split is
        /// unambiguous even though the type group allows hyphens; for example "AB12-7-010203-X-Y"
        /// gives techid AB12, index 7, date 010203 and type "X-Y".
        /// </summary>
        private static readonly Regex CertificateIdRegex = new Regex("^(?'techid'[a-zA-Z0-9]+)\\-(?'index'\\d+)\\-(?'date'\\d{6})\\-(?'type'[a-zA-Z\\-]+)$");

        private readonly IDsmUtilitiesWrapper _dsmUtilitiesWrapper;

        public ImportedCertificateIdValidator(IDsmUtilitiesWrapper dsmUtilitiesWrapper)
        {
             _dsmUtilitiesWrapper =  dsmUtilitiesWrapper ?? throw new ArgumentNullException(nameof(dsmUtilitiesWrapper));
        }

        public Task Validate(string entity, CancellationToken cancellationToken)
        {
            if (entity == null)
            {
                // A null id is rejected up front because Regex.Match would throw on null.
                throw new DomainValidationException("Certificate Id cannot be null");
            }

            var certificateIdMatch = CertificateIdRegex.Match(entity);

            if (!certificateIdMatch.Success)
            {
                throw new DomainValidationException(
                    $"Value {entity} is not a valid certificate Id. Does not match expected pattern.");
            }

            var technician = certificateIdMatch.Groups["techid"].Value;
            
            var certDatePart = certificateIdMatch.Groups["date"].Value;

            // The regex only ensures six digits, so impossible values still fail here; a month
            // part of 13 makes TryParseExact return false.
            if (!DateTime.TryParseExact(certDatePart, "MMddyy", CultureInfo.InvariantCulture, DateTimeStyles.None,
                out DateTime certificateDate))
            {
                throw new DomainValidationException(
                    $"Value {entity} is not a valid certificate Id. Certificate date part is invalid.");
            }

            var certificateType = certificateIdMatch.Groups["type"].Value;

            ValidateCertificateType(entity, certificateType);

            return Task.CompletedTask;
        }

        /// <summary>
        /// The checks run in a fixed order (unknown, wrong family, sample, worksheet), so the
        /// message names the first rule that fails.
        /// </summary>
        private static void ValidateCertificateType(string entity, string typeCode)
        {
            var typeProvider = CertificateTypeProvider.Default;

            var certificateType = typeProvider.TryGetByType(typeCode);

            // TryGetByType returns null for a code it does not know, and that case is reported
            // before any property is read.
            if (certificateType == null)
            {
                throw new DomainValidationException(
                    $"Value {entity} is not a valid certificate Id. {typeCode} is not a know certificate type.");
            }

            if (certificateType.Family != CertificateFamily.ACC)
            {
                throw new DomainValidationException(
                    $"Value {entity} is not a valid certificate Id. {typeCode} is not ACC type certificate.");
            }

            if (certificateType.IsSample)
            {
                throw new DomainValidationException(
                    $"Value {entity} is not a valid certificate Id. {typeCode} is a sample certificate.");
            }

            if (certificateType.IsWorksheet)
            {
                throw new DomainValidationException(
                    $"Value {entity} is not a valid certificate Id. {typeCode} is a worksheet");
            }
        }
    } 
}
