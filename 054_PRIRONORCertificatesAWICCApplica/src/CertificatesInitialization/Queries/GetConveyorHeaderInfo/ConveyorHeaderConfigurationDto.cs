using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetConveyorHeaderInfo;

/// <summary>
/// A data transfer object representing the configuration of conveyor headers.
/// </summary>
[ExcludeFromCodeCoverage]
public record ConveyorHeaderConfigurationDto
{
   /// <summary>
   /// Gets or sets the collection of conveyor header ranges.
   /// </summary>
   /// <value>An <see cref="IReadOnlyCollection{T}"/> of <see cref="ConveyorHeaderRangeInfoDto"/>.</value>
   public IReadOnlyCollection<ConveyorHeaderRangeInfoDto> ConveyorHeaderRanges { get; set; }

   /// <summary>
   /// Gets or sets a value indicating whether high resolution capacity is used.
   /// </summary>
   /// <value>
   /// <c>true</c> if high resolution capacity is used; otherwise, <c>false</c>.
   /// </value>
   public bool UseHighResolution { get; set; }
}
