/*
 * A point between two sections that holds only the base mid weight, created when includeMidSpan is
 * true.
 */
namespace PRIRONOR.Certificates.ALROLIA.Models.Platform
{
    [System.Serializable()]
    public class MidSpanPosition : Position
    {
        public MidSpanPosition(int index, bool includeMidSpan)
            : base(index, includeMidSpan)
        {
        }
    }
}
