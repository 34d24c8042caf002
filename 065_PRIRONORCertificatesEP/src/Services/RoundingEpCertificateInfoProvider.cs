/*
 * Supplies the rounding service with device and display-mode facts taken from the EP certificate
 * model. Every member gets the model through the entity repository and asks its device or tests
 * data for the unit, capacity, instrument type or weighing ranges. Nothing is cached, so each call
 * and each property read fetches the model again. Only the readability members add logic of their
 * own: they choose between the tests' high-resolution value and a range's own readability.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Domain;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.EP.Services
{
    public class RoundingEpCertificateInfoProvider : IRoundingCertificateInfoProvider
    {
        private readonly IEntityRepository<EpCertificateModel> _certificateRepository;

        public RoundingEpCertificateInfoProvider(IEntityRepository<EpCertificateModel> certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public MassUnitOfMeasure GetDeviceUnitOfMeasure()
        {
            // Each member repeats this pattern: fetch the model and block on the task with
            // GetAwaiter().GetResult(), so the call runs synchronously and a failure surfaces as
            // the original exception rather than an AggregateException.
            return this._certificateRepository.GetFromRepository(default).GetAwaiter().GetResult().Device.WeighingUnitOfMeasure;
        }

        public Numeric GetMaxCapacity()
        {
            return this._certificateRepository.GetFromRepository(default).GetAwaiter().GetResult().Device.GetDeviceMaxCapacity();
        }
        
        public WeighingDeviceRangeModel GetRangeForValueIfExists(decimal value)
        {
            return this._certificateRepository.GetFromRepository(default).GetAwaiter().GetResult().Device.TryFindRangeForValue(value);
        }

        public WeighingDeviceRangeModel GetRangeByReadabilityValueIfExists(decimal readabiilty)
        {
            return this._certificateRepository.GetFromRepository(default).GetAwaiter().GetResult().Device.TryFindRangeByReadabilityValue(readabiilty);
        }

        public IEnumerable<WeighingDeviceRangeModel> GetRangesForPrecisionValue(int precision)
        {
            return this._certificateRepository.GetFromRepository(default).GetAwaiter().GetResult().Device.FindRangesForPrecisionValue(precision);
        }

        public WeighingDeviceRangeModel GetNextRangeIfExists(WeighingDeviceRangeModel range)
        {
            return this._certificateRepository.GetFromRepository(default).GetAwaiter().GetResult().Device.TryFindNextRange(range);
        }
        
        public WeighingDeviceRangeModel GetPreviousRangeIfExists(WeighingRangeId range)
        {
            return this._certificateRepository.GetFromRepository(default).GetAwaiter().GetResult().Device.TryFindPreviousRange(range);
        }

        public WeighingDeviceRangeModel GetPreviousRangeIfExists(WeighingDeviceRangeModel range)
        {
            return this._certificateRepository.GetFromRepository(default).GetAwaiter().GetResult().Device.TryFindPreviousRange(range);
        }

        public WeighingDeviceRangeModel GetRangeIfExists(WeighingRangeId range)
        {
            // A single fetch serves both the existence check and the lookup.
            var certificate = this._certificateRepository.GetFromRepository(default).GetAwaiter().GetResult();

            // The check comes first so FindRange is only reached with a known id; an unknown id
            // returns null instead.
            if(!certificate.Device.RangeExists(range))
                return null;

            return certificate.Device.FindRange(range);
        }
        
        public WeighingDeviceRangeModel GetNextRangeIfExists(WeighingRangeId range)
        {
            return this._certificateRepository.GetFromRepository(default).GetAwaiter().GetResult().Device.TryFindNextRange(range);
        }
        
        public InstrumentType GetInstrumentType()
        {
            return this._certificateRepository.GetFromRepository(default).GetAwaiter().GetResult().Device.InstrumentType;
        }

        /// <summary>
        /// Display mode lives on the tests part of the model, not on the device, and is returned
        /// together with its nullable high-resolution value.
        /// </summary>
        public (Shared.Domain.WeighingDeviceData.DeviceDisplayMode, Numeric?) GetDisplayMode()
        {
            var certificateModel =  this._certificateRepository.GetFromRepository(default).GetAwaiter().GetResult();

            var epCertificate = certificateModel;

            return (epCertificate.Tests.DisplayMode.Mode, (epCertificate.Tests.DisplayMode.HighResolutionValue));
        }

        public Numeric GetHighResolutionedRangeReadability(WeighingDeviceRangeModel range)
        {
            // Checked first, so a null range throws even in HighResolution mode, where its
            // readability is never read.
            if(range is null) throw new ArgumentNullException(nameof(range));

            var (DeviceDisplayMode, HighResolutionValue) = this.GetDisplayMode();

            // HighResolution returns the stored high-resolution value for every range; Normal and
            // any other mode fall back to the range's own readability, so Normal with a range
            // readability of 0.01 gives 0.01.
            return DeviceDisplayMode switch
            {
                Shared.Domain.WeighingDeviceData.DeviceDisplayMode.HighResolution => HighResolutionValue.Value,
                Shared.Domain.WeighingDeviceData.DeviceDisplayMode.Normal => range.Readability,
                _ => range.Readability
            };
        }

        public Numeric GetHighResolutionedRangeReadability(WeighingRangeId range)
        {
            // An unknown id makes GetRangeIfExists return null, which the overload above rejects
            // with ArgumentNullException; this path fetches the model twice.
            return this.GetHighResolutionedRangeReadability(this.GetRangeIfExists(range));
        }

        /// <summary>
        /// Each of these four getters fetches the model on every read and returns the device's
        /// finest or coarsest range, judged by readability or by capacity.
        /// </summary>
        public WeighingDeviceRangeModel FinestRangeByReadability => this._certificateRepository.GetFromRepository(default).GetAwaiter().GetResult().Device.GetDeviceFinestRangeByReadability();

        public WeighingDeviceRangeModel CoarsestRangeByReadability => this._certificateRepository.GetFromRepository(default).GetAwaiter().GetResult().Device.GetDeviceCoarsestRangeByReadability();

        public WeighingDeviceRangeModel FinestRangeByCapacity =>  this._certificateRepository.GetFromRepository(default).GetAwaiter().GetResult().Device.GetDeviceFinestRangeByCapacity();

        public WeighingDeviceRangeModel CoarsestRangeByCapacity => this._certificateRepository.GetFromRepository(default).GetAwaiter().GetResult().Device.GetDeviceCoarsestRangeByCapacity();
    }
}
