/*
 * Sets the lock state of every conveyor test option in a mapped matrix, keeping each option's
 * value, and returns the same matrix object. With static calibration all six options are locked
 * everywhere. Otherwise the dynamic options are always locked, and the static ones are locked for
 * sum scales or when the matrix itself is locked. The one conveyor named by the lane and conveyor
 * numbers also gets its static options locked.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrix;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Services
{
    public static class TestPlanMatrixLockableService
    {
        public static TestPlanMatrixDto GetLockableMatrix(
            Lockable<TestPlanMatrixDto> sourceMatrix,
            bool staticCalibration,
            int? laneNumber,
            int? conveyorNumber)
        {
            // The check is on the wrapped matrix, and the exception names sourceMatrix.
            if (sourceMatrix.Value == null)
            {
                throw new ArgumentNullException(nameof(sourceMatrix));
            }

            // In this branch the matrix lock and SumScale play no part; everything is locked.
            if (staticCalibration)
            {
                foreach (var conveyor in sourceMatrix.Value.LaneConfigurationList.SelectMany(d => d.ConveyorConfigurationList))
                {
                    conveyor.ConfigureStaticEOI = new Lockable<bool>(conveyor.ConfigureStaticEOI.Value, true);
                    conveyor.ConfigureStaticEccentricity = new Lockable<bool>(conveyor.ConfigureStaticEccentricity.Value, true);
                    conveyor.ConfigureStaticRepeatability = new Lockable<bool>(conveyor.ConfigureStaticRepeatability.Value, true);

                    conveyor.ConfigureDynamicEccentricity = new Lockable<bool>(conveyor.ConfigureDynamicEccentricity.Value, true);
                    conveyor.ConfigureDynamicRepeatability = new Lockable<bool>(conveyor.ConfigureDynamicRepeatability.Value, true);
                    conveyor.ConfigureDynamicReproducibility = new Lockable<bool>(conveyor.ConfigureDynamicReproducibility.Value, true);
                }
            }
            else
            {
                foreach (var conveyor in sourceMatrix.Value.LaneConfigurationList.SelectMany(d => d.ConveyorConfigurationList))
                {
                    // For example, a conveyor that is not a sum scale, in an unlocked matrix,
                    // keeps its three static options editable. A sum scale has them locked even in
                    // an unlocked matrix.
                    var locked = conveyor.SumScale || sourceMatrix.Locked;
                    conveyor.ConfigureStaticEOI = new Lockable<bool>(conveyor.ConfigureStaticEOI.Value, locked);
                    conveyor.ConfigureStaticEccentricity = new Lockable<bool>(conveyor.ConfigureStaticEccentricity.Value, locked);
                    conveyor.ConfigureStaticRepeatability = new Lockable<bool>(conveyor.ConfigureStaticRepeatability.Value, locked);

                    // The dynamic options are locked in both branches.
                    conveyor.ConfigureDynamicEccentricity = new Lockable<bool>(conveyor.ConfigureDynamicEccentricity.Value, true);
                    conveyor.ConfigureDynamicRepeatability = new Lockable<bool>(conveyor.ConfigureDynamicRepeatability.Value, true);
                    conveyor.ConfigureDynamicReproducibility = new Lockable<bool>(conveyor.ConfigureDynamicReproducibility.Value, true);
                }

                // Both numbers are needed; if either is null, no further locks are added.
                if (conveyorNumber.HasValue && laneNumber.HasValue)
                {
                    // SingleOrDefault throws when two lanes share a number or two conveyors in a
                    // lane share one. A missing lane or conveyor leaves the matrix as the loop set
                    // it. For example, lane 2 with conveyor 1 locks only that conveyor's static
                    // options.
                    var lane = sourceMatrix.Value.LaneConfigurationList.SingleOrDefault(d => d.LaneNumber == laneNumber);
                    var conveyor = lane?.ConveyorConfigurationList.SingleOrDefault(d => d.ConveyorNumber == conveyorNumber);
                    if (conveyor != null)
                    {
                        conveyor.ConfigureStaticEOI = new Lockable<bool>(conveyor.ConfigureStaticEOI.Value, true);
                        conveyor.ConfigureStaticEccentricity = new Lockable<bool>(conveyor.ConfigureStaticEccentricity.Value, true);
                        conveyor.ConfigureStaticRepeatability = new Lockable<bool>(conveyor.ConfigureStaticRepeatability.Value, true);
                    }
                }
            }

            return sourceMatrix.Value;
        }
    }
}
