/*
 * Observer for dynamic eccentricity indications, told when a value changes, whether the range
 * changed, and when a band position gets focus.
 */
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.AWICC.Screens.DynamicEccentricity.Interfaces
{
    public interface IDynamicEccentricityIndicationObserver
    {
        Task IndicationChanged(bool rangeChanged);
        Task GotFocus(int position, bool isLeftBand, CancellationToken cancellationToken);
    }
}
