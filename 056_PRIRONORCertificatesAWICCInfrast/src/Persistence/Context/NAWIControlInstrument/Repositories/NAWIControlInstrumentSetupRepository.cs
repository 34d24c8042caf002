/*
 * Stores the NAWI control instrument setup and derives two read-only views from it: the largest
 * range capacity and a conveyor header configuration built per weighing range. In
 * AdjustDomainModel, the injected pre-test repository decides whether the setup is reported as in
 * use. GetAsync and GetPropertyValueAsync from AwiccDataRepositoryBase supply the stored setup,
 * and each method here only transforms their result.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.NAWIControlInstrument;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.NAWIControlInstrument.Repositories
{
    public class NAWIControlInstrumentSetupRepository :
        AwiccDataRepositoryBase<NAWIControlInstrumentSetup, NAWISetupDataModel>, INAWIControlInstrumentSetupRepository
    {
        private readonly INAWIControlInstrumentPreTestRepository _preTestRepository;

        public NAWIControlInstrumentSetupRepository(IAwiccRepositoryFactory<NAWIControlInstrumentSetup, NAWISetupDataModel> repositoryFactory, INAWIControlInstrumentPreTestRepository preTestRepository)
            : base(repositoryFactory)
        {
            _preTestRepository = preTestRepository ?? throw new ArgumentNullException(nameof(preTestRepository));
        }

        /// <summary>
        /// Calls SetInUse(true) only when a pre-test is stored; otherwise the model is left as
        /// loaded, and a failed existence check is passed on unchanged.
        /// </summary>
        protected override async Task<Result<Unit, IValidationState>> AdjustDomainModel(NAWIControlInstrumentSetup domainModel, CancellationToken cancellationToken)
        {
            // inUse: preTest exists
            return await ValidationStateBuilder.AsUnit(_preTestRepository
                .ExistsAsync(cancellationToken)
                .CheckIf(exists => exists, _ => domainModel.SetInUse(true))).ConfigureAwait(false);
        }

        public async Task<decimal> GetMaxCapacity(CancellationToken cancellationToken)
        {
            // Takes the largest Capacity over all configured ranges, e.g. ranges of 15 and 30 give
            // 30; when reading the setup fails, Match turns the failure into 0 instead of an
            // error.
            return await GetPropertyValueAsync(entity => entity.WeighingConfiguration.Ranges.Max(r => r.Capacity), cancellationToken).Match(x => x, f => decimal.Zero).ConfigureAwait(false);
        }

        public async Task<Result<ConveyorHeaderConfigurationReadModel, IValidationState>> GetConveyorHeaderInfoReadModel(CancellationToken cancellationToken)
        {
            // Map runs only on a successfully loaded setup; a failure from GetAsync is returned as
            // is.
            return await GetAsync(cancellationToken)
                .Map(setup =>
                {
                    var conveyorHeader = new ConveyorHeaderConfigurationReadModel();
                    var rangeInfo = new System.Collections.Generic.List<ConveyorHeaderRangeInfoReadModel>();
                    // High resolution is switched on when the display mode has a global
                    // high-resolution value or is set to use it per range; the same flag is used
                    // for package calibration tests.
                    var useHighResolution = setup.DisplayMode.HighResolution.HasValue || setup.DisplayMode.UseHighResolutionByRange;
                    conveyorHeader.UseHighResolution = useHighResolution;
                    conveyorHeader.UseHighResolutionForPackageCalibrationTests = useHighResolution;

                    foreach (var range in setup.WeighingConfiguration.Ranges)
                    {
                        // One entry per range, in range order; a range without its own
                        // high-resolution value falls back to the display mode's, e.g. no range
                        // value and a display-mode value of 0.1 yields 0.1.
                        rangeInfo.Add(
                            new ConveyorHeaderRangeInfoReadModel
                            {
                                RangeNumber = range.Id.Value,
                                Capacity = (decimal)range.Capacity,
                                D = range.D,
                                HighResolution = range.HighResolutionValue.HasValue
                                ? range.HighResolutionValue
                                : setup.DisplayMode.HighResolution,
                                E = range.E
                            });
                    }

                    conveyorHeader.ConveyorHeaderRanges = rangeInfo.ToArray();
                    return conveyorHeader;
                }).ConfigureAwait(false);
        }
    }
}
