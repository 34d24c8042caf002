/*
 * A test refreshes its connection state, and a reading exposes a device-reading command.
 */
namespace NorreRo.Core.Models.DirectConnection
{
    public interface ITestDirectConnection
    {
        void RefreshState();
    }

    public interface IReadingDirectConnection
    {
        System.Windows.Input.ICommand GetDeviceReadingCommand { get; }
    }
}
