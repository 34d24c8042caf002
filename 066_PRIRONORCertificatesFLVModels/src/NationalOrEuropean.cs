namespace PRIRONOR.Certificates.FLV.Models
{
  
    public enum NationalOrEuropean
    {
        /// <summary>
        /// National is zero and is the default.
        /// </summary>
        National = 0,
        European,
        // The name the device type and visual exam screens give it.
        Europe = European
    }
}
