/*
 * When a step is performed: now, later or never; Now is the zero default.
 */
namespace PRIRONOR.Certificates.ACC.Models
{
    public enum PerformOption
    {
        Now,
        Later,
        Never        
    }
}
