using System;
using System.Threading;
using NorreRo.Acc.ViewModels;
using NorreRo.CommonUi.Services;

namespace NorreRo.Acc.Models.DirectConnection
{
    /// <summary>
    /// A reading filled from the connected device: on request the device's indication is read and
    /// entered into the reading (in the reading's own position of the test), or the failure is
    /// reported with that position.
    /// </summary>
    internal class ReadingEnabledDirectConnection<T> where T : AccBaseTestViewModel
    {
        protected readonly AccWeighingReadingViewModel<T> _reading;
        private readonly IDirectConnectionService _directConnection;
        private readonly Action<decimal?> _onDeviceReadingReceived;
        private readonly Action<int> _onDeviceReadingFailure;

        public ReadingEnabledDirectConnection(AccWeighingReadingViewModel<T> reading, IDirectConnectionService directConnection,
            Action<decimal?> onDeviceReadingReceived = null, Action<int> onDeviceReadingFailure = null)
        {
            _reading = reading ?? throw new ArgumentNullException(nameof(reading));
            _directConnection = directConnection ?? throw new ArgumentNullException(nameof(directConnection));
            _onDeviceReadingReceived = onDeviceReadingReceived;
            _onDeviceReadingFailure = onDeviceReadingFailure;
        }

        /// <summary> The reading's position in its test (1-based). </summary>
        protected virtual int GetReadingPosition() => _reading.TestViewModel.Position;

        /// <summary> Asks the device for its indication; a value received becomes the reading. </summary>
        public void ReadFromDevice(CancellationToken cancellationToken) =>
            _directConnection.UpdateIndication(
                value =>
                {
                    if (value.HasValue)
                        _reading.Reading = (double)value.Value;
                    _onDeviceReadingReceived?.Invoke(value);
                },
                () =>
                {
                    _onDeviceReadingFailure?.Invoke(GetReadingPosition());
                    return System.Threading.Tasks.Task.CompletedTask;
                },
                cancellationToken);
    }
}
