namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ReadModels;

/// <summary>
/// The conditions read model for requesting the current conditions from the device
/// <para><b>Note:</b> The speed must be specified in inch/second</para>
/// </summary>
public class ConditionsReadModel
{
   /// <summary>
   /// Both speeds are nullable so that a device that reports no measurable speed can leave them
   /// empty.
   /// </summary>
   public decimal? InboundBeltSpeed { get; set; }
   public decimal? OutboundBeltSpeed { get; set; }
   public string? NonMeasurableSpeedUnit { get; set; }
}
