/*
 * Creates certificate IDs from the DSM user name, a leased counter value, today's date and the
 * certificate code, then passes the text to CertificateId.Create with the injected validator. The
 * counter is per application, non-global, named after the certificate code, and registered on
 * first use with the range 0 to 9999. The second overload only validates an ID string given by the
 * caller.
 */
using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Counters;

namespace PRIRONOR.Certificates.Shared.Repositories.Impl
{
    public class DefaultCertificateIdFactory : ICertificateIdFactory
    {
        private readonly ICounterManager _counterManager;
        private readonly IDsmUtilitiesWrapper _dsmUtilitiesWrapper;
        private readonly IMachineTimeProvider _machineTimeProvider;
        private readonly ICertificateIdValidator _certificateIdValidator;
        private readonly IAppInfo _appInfo;

        public DefaultCertificateIdFactory(
            ICounterManager counterManager,
            IDsmUtilitiesWrapper dsmUtilitiesWrapper,
            IMachineTimeProvider machineTimeProvider,
            ICertificateIdValidator certificateIdValidator,
            IAppInfo appInfo
        )
        {
            _counterManager = counterManager ?? throw new ArgumentNullException(nameof(counterManager));
            _dsmUtilitiesWrapper = dsmUtilitiesWrapper ?? throw new ArgumentNullException(nameof(dsmUtilitiesWrapper));
            _machineTimeProvider = machineTimeProvider ?? throw new ArgumentNullException(nameof(machineTimeProvider));
            _certificateIdValidator = certificateIdValidator ?? throw new ArgumentNullException(nameof(certificateIdValidator));
            _appInfo = appInfo ?? throw new ArgumentNullException(nameof(appInfo));
        }


        public Result<CertificateId, IValidationState> CreateCertificateId(bool sample, string certCode)
        {
            // An empty code also raises ArgumentNullException.
            if (string.IsNullOrEmpty(certCode)) throw new ArgumentNullException(nameof(certCode));

            var dsmUserId = _dsmUtilitiesWrapper.GetDsmUserName();

            // Registering before leasing lets the first request for a new code succeed without
            // prior setup.
            if (!_counterManager.IsCounterRegistered(_appInfo.AppName, certCode, false))
                _counterManager.RegisterCounter(
                    new CounterRegisterRequest
                    {
                        AppName = _appInfo.AppName,
                        CounterName = certCode,
                        IsGlobal = false,
                        MinimumValue = 0,
                        MaximumValue = 9999
                    });
            using (var lease = _counterManager.LeaseCounter(_appInfo.AppName, certCode, false))
            {
                var leasedValue = lease.Value;

                // Accept runs before the ID is built and validated, and no later step reverts the
                // lease when validation fails.
                lease.Accept();
                return CertificateId.Create(
                    $"{dsmUserId}-{leasedValue:000}-{_machineTimeProvider.GetTodayDate():MMddyy}-{certCode}",
                    _certificateIdValidator);
            }
        }

        public Result<CertificateId, IValidationState> CreateCertificateId(string certificateId)
        {
            return CertificateId.Create(certificateId, _certificateIdValidator);
        }
    }
}
