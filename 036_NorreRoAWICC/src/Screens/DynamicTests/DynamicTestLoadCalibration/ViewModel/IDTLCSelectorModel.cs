/*
 * Declares a dialog model with an OK/Cancel result that is set up with a cancel option and a
 * preselected conveyor.
 */
using System.Threading.Tasks;
using NorreRo.Engine.Services;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.ViewModel
{
    public interface IDTLCSelectorModel : IDialogModel<OkCancelDialogResult>
    {
        Task Initialize(bool canCancel, ConveyorId selectedConveyorId);

        ConveyorId SelectedConveyorId { get; }
    }
}
