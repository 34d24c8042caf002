/*
 * Declares creation of an external scale model, either without a domain event dispatcher or with
 * one supplied.
 */
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.DDD.Core;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Static
{
   public interface IExternalScaleFactory
   {
      ExternalScaleModel CreateExternalScale();
      ExternalScaleModel CreateExternalScale(IAnyEventDispatcher domainEventDispatcher);
   }
}
