/*
 * Contract for a lane and conveyor picker whose chosen conveyor is read or set through
 * SelectedConveyor; it is initialized either from device data or from explicit counts.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.CommonElements.ConveyorSelector
{
    public interface IConveyorSelector : IChangeable
    {
        Task Initialize(CancellationToken cancellationToken, IEnumerable<ConveyorId> excludedConveyors = null);
        void Initialize(int laneCount, int conveyorCount, IEnumerable<ConveyorId> excludedConveyors = null);

        ConveyorId SelectedConveyor { get; set; }
    }
}
