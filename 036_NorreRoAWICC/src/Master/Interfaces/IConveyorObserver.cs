/*
 * An initializable observer told the newly selected conveyor number, optionally with its test
 * type, which defaults to null.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using NorreRo.Engine.Workflow.Screen;

namespace NorreRo.AWICC.Master.Interfaces
{
    public interface IConveyorObserver : IInitializable
    {
        void SelectedConveyorChanged(int conveyorNumber, AwiccTestType awiccTestType = null);
    }
}
