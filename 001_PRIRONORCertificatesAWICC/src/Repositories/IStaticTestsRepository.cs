/*
 * Declares asynchronous, cancellable reads for static tests: the external scale model and its
 * repeatability test id, and lists of Ecc, repeatability and EoI test ids. It also declares reads
 * of a repeatability test by its StaticTestId and of a repeatability indication by its Guid, plus
 * existence checks for both.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Repositories
{
   public interface IStaticTestsRepository
   {
      Task<ExternalScaleModel> GetExternalScale(CancellationToken cancellationToken);
      Task<StaticTestId> GetExternalScaleRepTestId(CancellationToken cancellationToken);
      Task<IEnumerable<StaticTestId>> GetEccTestIds(CancellationToken cancellationToken);
      Task<IEnumerable<StaticTestId>> GetRepTestIds(CancellationToken cancellationToken);
      Task<RepeatabilityTestModel> GetRepTest(StaticTestId testId, CancellationToken cancellationToken);
      Task<IEnumerable<StaticTestId>> GetEoITestIds(CancellationToken cancellationToken);
      Task<RepeatabilityTestIndicationModel> GetRepIndication(Guid indicationId, CancellationToken cancellationToken);
      /// <summary>
      /// The two existence checks return only a bool, so callers can test whether an indication or
      /// a test exists without loading it.
      /// </summary>
      Task<bool> CheckRepIndicationExists(Guid indicationId, CancellationToken cancellationToken);
      Task<bool> CheckRepTestExists(StaticTestId testId, CancellationToken cancellationToken);
   }
}
