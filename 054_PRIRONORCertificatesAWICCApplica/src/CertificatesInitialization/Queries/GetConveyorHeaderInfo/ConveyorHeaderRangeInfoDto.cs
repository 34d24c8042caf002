using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetConveyorHeaderInfo;

/// <summary>
/// A data transfer object (DTO) for conveyor header range information.
/// </summary>
[ExcludeFromCodeCoverage]
public record ConveyorHeaderRangeInfoDto
{
   /// <summary>
   /// Gets or sets the range number.
   /// </summary>
   /// <value> The range number indicating which range this conveyor belongs to. Required. </value>
   public int RangeNumber { get; set; }

   /// <summary>
   /// Gets or sets the capacity of the conveyor.
   /// </summary>
   /// <value> The maximum capacity value as a decimal. Required. </value>
   public decimal Capacity { get; set; }

   /// <summary>
   /// Gets or sets the D value of the conveyor.
   /// </summary>
   /// <value> The D value as a decimal. Required. </value>
   public decimal D { get; set; }

   /// <summary>
   /// Gets or sets the high resolution value.
   /// </summary>
   /// <value> A decimal representing the high resolution value. Required. </value>
   public decimal HighResolution { get; set; }

   /// <summary>
   /// Gets or sets the optional E value of the conveyor.
   /// </summary>
   /// <value> The E value as a decimal (nullable), or <c>null</c> if not specified. </value>
   public decimal? E { get; set; }
}
