using System.Linq;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.BuretteCalibration.Extenions;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.BuretteCalibration;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.BuretteCalibration.Enums;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.BuretteCalibration.Mapping
{
    /// <summary>
    /// Reads a stored burette calibration back: a new calibration for the burette's volume is given the
    /// stored weighings group after group, as they were recorded (each group moved on and its weighings
    /// set), so that its states and calculations come out as they were; a group that waited for its
    /// results waits again. A certificate stored before its calibration started gives none.
    /// </summary>
    public class BuretteCalibrationAggregateReader : DataModelReader<BuretteCalibrationDataModel, BuretteCalibrationAggregate>
    {
        public override BuretteCalibrationAggregate Read(BuretteCalibrationDataModel source)
        {
            if (source == null)
            {
                return null;
            }

            var uncertainty = new UncertaintyValuePerVolume(source.UncertaintyAt10, source.UncertaintyAt50, source.UncertaintyAt100);
            var certifiedVolumes = new CertifiedVolumes(source.CertifiedVolumeAt10, source.CertifiedVolumeAt50, source.CertifiedVolumeAt100);

            var read = BuretteCalibrationAggregate.Create((BuretteVolume)source.DeviceVolume);
            foreach (var group in source.Measurements)
            {
                if (read.IsFailure)
                {
                    break;
                }

                var calibration = read.Value;
                if (group.State is LarsActionStateDataModel.Succeeded or LarsActionStateDataModel.Failed)
                {
                    read = calibration.MoveToNextState()
                        .Bind(_ => calibration.SetMeasurementsGroup(new SetBuretteMeasurementsCandidate(
                            uncertainty,
                            certifiedVolumes,
                            group.WeightAt.FromDataModel(),
                            group.Type.FromDataModel(),
                            group.Measurements.Select(m => new BuretteMeasurementCandidate(m.Index, m.Value?.OriginalValue)).ToReadOnlyCollection())))
                        .Map(_ => calibration);
                    continue;
                }

                if (group.State == LarsActionStateDataModel.ReadyForGetResults)
                {
                    read = calibration.MoveToNextState().Map(_ => calibration);
                }

                break;
            }

            // Reading records nothing new: the events of the replay are not raised again.
            read.Value.ClearDomainEvents();
            return read.Value;
        }
    }
}
