/*
 * Declares a mapper that turns the domain tests into a combined status for one lane at one
 * certificate stage.
 */
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests;
using PRIRONOR.Certificates.AWICC.Domain.TestsData;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Mapping
{
   public interface ILaneStatusMapper
   {
      CombinedLaneTestsStatus Map(Domain.TestsData.Tests source, int laneNo, CertificateStage stage);
   }
}
