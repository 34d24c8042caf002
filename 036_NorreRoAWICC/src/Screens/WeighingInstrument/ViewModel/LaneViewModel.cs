/*
 * Holds all lanes of the device and tracks which one is selected, numbering the lanes from 1 in
 * the order given. Every lane is registered for validation, selected or not. Save writes each
 * lane's photo-eye values one after another.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;

namespace NorreRo.AWICC.Screens.WeighingInstrument.ViewModel
{
#pragma warning disable S2365 // Properties should not make collection or array copies
    public class LaneViewModel : HubValidableModel
    {
        #region Fields

        private LaneInfoViewModel _lane;


        #endregion

        #region Constructors

        public LaneViewModel(
            ILogger logger, 
            IDeviceInfoViewModelFactory deviceInfoViewModelFactory,
            IEnumerable<LaneInfo> lanes, 
            DeviceUomInfo unitsOfMeasure)
            : base(logger)
        {
            // The Select lambda captures this counter. ToList enumerates once, so the lanes get 1,
            // 2, 3 and so on in input order.
            int i = 1;

            this.AvailableLanes = lanes
                .Select(lane => deviceInfoViewModelFactory.CreateLaneInfo(lane, i++, unitsOfMeasure))
                .ToList()
                .AsReadOnly();
            // Throws when there are no lanes. Otherwise the first lane is selected initially.
            this.Lane = this.AvailableLanes.First();

            // All lanes are added, so an invalid lane that is not selected still affects validity.
            this.AddValidables(this.AvailableLanes.ToArray());
        }

        #endregion

        #region Properties

        public ReadOnlyCollection<LaneInfoViewModel> AvailableLanes { get; }

        public LaneInfoViewModel Lane
        {
            get => _lane;
            set
            {
                _lane = value;
                RaisePropertyChanged(nameof(Lane));
            }
        }
        #endregion

        #region Public

        /// <summary>
        /// Lanes are saved in sequence. If one save throws, the lanes after it are not sent.
        /// </summary>
        public async Task Save(CancellationToken cancellationToken)
        {
            foreach (var laneInfoViewModel in this.AvailableLanes)
            {
                await laneInfoViewModel.Save(cancellationToken).ConfigureAwait(true);
            }
        }
        #endregion
    }
#pragma warning restore S2365 // Properties should not make collection or array copies
}
