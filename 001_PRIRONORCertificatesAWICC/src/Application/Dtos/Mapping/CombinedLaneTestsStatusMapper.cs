using System;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests;
using PRIRONOR.Certificates.AWICC.Domain.TestsData;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Mapping
{
    public class CombinedLaneTestsStatusMapper : ILaneStatusMapper
    {
        /// <summary>
        ///     Maps tests to combined status which is a grouping of
        ///     <see cref="LaneStaticTestsStatus">static</see> and
        ///     <see cref="LaneDynamicTestsStatus">dynamic</see> test statuses for a particular
        ///     test <see cref="Shared.Enums.CertificateStage"></see>.
        /// </summary>
        /// <param name="source">
        /// The source 
        /// <see cref="TestsData.Tests"></see>, not null.
        /// </param>
        /// <param name="laneNo">
        /// The destination lane number, zero-based. 
        /// </param>
        /// <param name="stage">
        /// The destination test 
        /// <see cref="Shared.Enums.CertificateStage"></see>. 
        /// </param>
        /// <returns>
        /// 
        /// <see cref="CombinedLaneTestsStatus"></see>
        /// containing grouped
        /// <see cref="LaneStaticTestsStatus">static</see>
        /// and
        /// <see cref="LaneDynamicTestsStatus">dynamic</see>
        /// test status objects for the requested <c>laneNo</c> and <c>stage</c> combination.
        /// </returns>
        public CombinedLaneTestsStatus Map(PRIRONOR.Certificates.AWICC.Domain.TestsData.Tests source, int laneNo, CertificateStage stage)
        {
            // Only source is checked. The nested StaticTests, DynamicTests and their stage lists
            // are used without checks.
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            PRIRONOR.Certificates.AWICC.SharedTypes.TestStatus staticTestStatus;
            PRIRONOR.Certificates.AWICC.SharedTypes.TestStatus dynamicTestStatus;
            // Stage picks which pair of lists is read. Static and dynamic are always read from the
            // same stage and the same lane.
            switch (stage)
            {
                case CertificateStage.AsFound:
                    // laneNo must be a valid index in both the static and the dynamic list for the
                    // stage. For example, a lane 2 status needs at least three entries in each
                    // list.
                    staticTestStatus = source.StaticTests.AsFound[laneNo].Status;
                    dynamicTestStatus = source.DynamicTests.AsFound[laneNo].Status;
                    break;
                case CertificateStage.AsLeft:
                    staticTestStatus = source.StaticTests.AsLeft[laneNo].Status;
                    dynamicTestStatus = source.DynamicTests.AsLeft[laneNo].Status;
                    break;
                // Only AsFound and AsLeft are supported. Any other stage value throws here instead
                // of returning a partial status.
                default:
                    throw new ArgumentOutOfRangeException(nameof(stage), stage, null);
            }
            // The requested stage is kept on the result, so callers can tell which stage the two
            // statuses come from.
            return new CombinedLaneTestsStatus {Stage = stage, DynamicTestStatus = dynamicTestStatus, StaticTestStatus = staticTestStatus};
        }
    }
}
