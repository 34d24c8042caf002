/*
 * Attaches a conveyor observer, and detaches one through a call that takes no observer argument.
 */
namespace NorreRo.AWICC.Master.Interfaces
{
    public interface IConveyorObserverable
    {
        void AttachObserver(IConveyorObserver conveyorObserver);
        void DetachObserver();
    }
}
