/*
 * Loads the burette calibration aggregate through the shared repository base and works out which
 * calibration step comes next. GetCurrentCalibrationStep takes the first measurement group flagged
 * incomplete. It looks up how many measurements that group's weight checkpoint requires and
 * returns the group's burette type, checkpoint and that count. A failed load passes its validation
 * state through unchanged, because Map runs only on a successful result.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Repositories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Factories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.BuretteCalibration;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.BuretteCalibration.Repositories
{
    public class BuretteCalibrationRepository : BurCalCertDataRepositoryBase<BuretteCalibrationAggregate, BuretteCalibrationDataModel>,
                                                    IBuretteCalibrationRepository
    {
        public BuretteCalibrationRepository(IBurCalCertDataRepositoryFactory<BuretteCalibrationAggregate, BuretteCalibrationDataModel> repositoryFactory)
            : base(repositoryFactory) { }

        public async Task<Result<CurrentBurreteCalibrationReadModel, IValidationState>> GetCurrentCalibrationStep(CancellationToken cancellationToken)
        {
            return await GetAsync(cancellationToken)
                .Map(calibration =>
                {
                    // First throws InvalidOperationException when no group is incomplete, so this
                    // call assumes the calibration is still in progress. The order of
                    // MeasurementGroups decides which step is reported next.
                    var calibrationGroup = calibration.MeasurementGroups.First(g => g.IsIncomplete);
                    // The count comes from the static per-checkpoint rule, not from how many
                    // measurements the group already holds.
                    var countMeasurementsValid = BuretteMeasurementsGroup.GetMeasurementsCountByCategory(calibrationGroup.WeightAt);
                    return new CurrentBurreteCalibrationReadModel(calibrationGroup.Type, calibrationGroup.WeightAt, countMeasurementsValid);
                })
                .ConfigureAwait(false);
        }
    }
}
