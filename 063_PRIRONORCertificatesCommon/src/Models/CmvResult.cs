/*
 * Plain data holder pairing a Load with its Cmv and a validity flag.
 */
namespace PRIRONOR.Certificates.Common.Models
{
  public class CmvResult
  {
    public double Load { get; set; }

    public double Cmv { get; set; }

    public bool IsValid { get; set; }
  }
}
