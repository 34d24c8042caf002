using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.AWICC.Master.Interfaces
{
    /// <summary>
    /// Reacts to value changes of one indication and to a change of the selected position.
    /// </summary>
    public interface IIndicationObserver
    {
        /// <summary>
        /// The observable is passed in so one observer can serve many positions and read Position
        /// and Indication from the sender.
        /// </summary>
        Task IndicationChanged(IIndicationObservable observable);
        /// <summary>
        /// Notify indication observer on selected position changed
        /// </summary>

        Task SelectedPositionChanged(int position, CancellationToken cancellationToken);
    }
}
