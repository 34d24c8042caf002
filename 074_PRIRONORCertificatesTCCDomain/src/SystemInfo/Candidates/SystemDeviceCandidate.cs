/*
 * Carries one device's identity and descriptive details as an immutable positional record.
 */
namespace PRIRONOR.Certificates.TCC.Domain.SystemInfo.Candidates
{
   using System;
   using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

   /// <summary>
   /// TestSelection defaults to null, so callers can leave it out when no test selection applies.
   /// </summary>
   public record SystemDeviceCandidate(
      Guid ComponentId, 
      long DeviceId, 
      ComponentType ComponentType, 
      string SerialNumber, 
      string ModelName, 
      string Manufacturer, 
      string AssetNumber, 
      SetTestSelectionCandidate TestSelection = null
   );
}
