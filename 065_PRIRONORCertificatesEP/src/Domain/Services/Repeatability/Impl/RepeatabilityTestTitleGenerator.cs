/*
 * Builds a repeatability test title from the smallest net weight, an optional tare, and the
 * device's weighing unit read from the certificate.
 */
using System;
using System.Text;
using System.Threading;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Services.Repeatability.Impl
{
    public class RepeatabilityTestTitleGenerator : IRepeatabilityTestTitleGenerator
    {
        private readonly ICertificateRepository _certificateRepository;

        public RepeatabilityTestTitleGenerator(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public string Create(decimal smallestNetWeight, decimal? tare)
        {
            // Blocks until the certificate is loaded, because Create is synchronous; GetResult
            // rethrows a failure directly rather than wrapped.
            var certificate = _certificateRepository.GetCertificateModel(CancellationToken.None).GetAwaiter().GetResult();
            MassUnitOfMeasure massUnit = certificate.Device.WeighingUnitOfMeasure;
            var builder = new StringBuilder();
            var massUnitText = MassUnitOfMeasureConverter.Instance.ConvertToString(massUnit);
            // With unit text u, a smallest net weight of 10 and a tare of 2.5 give
            // RP_SNW_10u_Tare_2.5u, and without a tare only RP_SNW_10u. Decimals print with their
            // own scale and the current culture's separator.
            builder.Append("RP_SNW_");
            builder.Append(smallestNetWeight);
            builder.Append(massUnitText);
            if (tare != null)
            {
                builder.Append("_Tare_");
                builder.Append(tare.Value);
                builder.Append(massUnitText);
            }

            return builder.ToString();
        }
    }
}
