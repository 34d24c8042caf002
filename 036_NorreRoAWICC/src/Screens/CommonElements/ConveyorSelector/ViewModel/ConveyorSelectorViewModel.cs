/*
 * Builds a grid of lanes and conveyors, and clears every other conveyor whenever one is chosen.
 * Initialize creates one LaneViewModel per lane, each holding its ConveyorViewModels, and can
 * disable excluded conveyors. A click travels up as events: the conveyor notifies its lane, the
 * lane clears its other conveyors and raises ConveyorSelected, and this class clears every other
 * lane and stores the result in SelectedConveyor. Setting SelectedConveyor from code goes the
 * other way by ticking the matching conveyor, and each change of its value raises PropertyChanged,
 * AfterChange and ElementChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Device.Queries;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;


namespace NorreRo.AWICC.Screens.CommonElements.ConveyorSelector.ViewModel
{
    public class ConveyorSelectorViewModel : NorreRo.Engine.ViewModels.ViewModel, IConveyorSelector
    {
        private bool _isDisposed;
        private readonly IMediator _mediator;
        private ConveyorId _selectedConveyor;
        private readonly WeakEventSource<AfterChangeEventArgs> _afterChangeEventManager = new WeakEventSource<AfterChangeEventArgs>();
        private readonly WeakEventSource<ElementChangedEventArgs> _elementChangedEventManager = new WeakEventSource<ElementChangedEventArgs>();

        public ObservableCollection<LaneViewModel> Lanes { get; } = new ObservableCollection<LaneViewModel>();

        public ConveyorSelectorViewModel(IMediator mediator)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
        }

        /// <summary>
        /// Asks the mediator for the device's lane count and conveyors per lane, then builds the
        /// grid from them; ConfigureAwait(true) resumes on the captured context, so Lanes is
        /// rebuilt there, which matters when it is bound to the UI.
        /// </summary>
        public async Task Initialize(CancellationToken cancellationToken, IEnumerable<ConveyorId> excludedConveyors = null)
        {
            var laneInfo = await _mediator.Send(new GetLanesAndConveyorInfoQuery(), cancellationToken).ConfigureAwait(true);
			Initialize(laneInfo.LanesCount, laneInfo.ConveyorPerLaneCount, excludedConveyors);
		}

        public void Initialize(int laneCount, int conveyorCount, IEnumerable<ConveyorId> excludedConveyors = null)
        {
            // Both counts must be at least 1; for example laneCount 2 and conveyorCount 3 give
            // lanes 1 and 2, each with conveyors 1 to 3.
            if (laneCount < 1)
                throw new ArgumentOutOfRangeException(nameof(laneCount));

            if (conveyorCount < 1)
                throw new ArgumentOutOfRangeException(nameof(conveyorCount));

			BuildDevice(laneCount, conveyorCount);

            if (excludedConveyors == null)
                return;

			// Materialized once, so every lane gets the same array and the source is not
			// enumerated again per lane; ids that match no conveyor in a lane are ignored there.
			var toExclude = excludedConveyors.ToArray();

			foreach (var lane in Lanes)
            {
                lane.ExcludeConveyors(toExclude);
            }
        }

        private void BuildDevice(int laneCount, int conveyorCount)
        {
            // Rebuilding replaces any previous lanes; lane numbers are 1-based, which matches the
            // LaneNo - 1 index used in SelectConveyor.
            Lanes.Clear();
            for (var laneNo = 0; laneNo < laneCount; laneNo++)
            {
                var laneViewModel = new LaneViewModel(laneNo + 1, conveyorCount);
                Lanes.Add(laneViewModel);

                laneViewModel.ConveyorSelected += LaneOnConveyorSelected;
            }
        }

        /// <summary>
        /// Deselecting the other lanes does not recurse: each lane ignores a change that leaves a
        /// conveyor unticked, so only the sender's choice survives.
        /// </summary>
        private void LaneOnConveyorSelected(object sender, EventArgs e)
        {
            var lane = (LaneViewModel) sender;

            foreach (var otherLanes in Lanes.Where(x => x.LaneNo != lane.LaneNo))
            {
                otherLanes.DeselectAll();
            }

            // When this selection was started by SelectConveyor, the setter sees the same id and
            // returns at once, which ends the round trip.
            SelectedConveyor = lane.SelectedConveyorId;
        }

        public event EventHandler<AfterChangeEventArgs> AfterChange
        {
            add => _afterChangeEventManager.Subscribe(value);
            remove => _afterChangeEventManager.Unsubscribe(value);
        }

        public event EventHandler<ElementChangedEventArgs> ElementChanged
        {
            add => _elementChangedEventManager.Subscribe(value);
            remove => _elementChangedEventManager.Unsubscribe(value);
        }

        public ConveyorId SelectedConveyor
        {
            get => _selectedConveyor;
            set
            {
                // Equal ids return early, so no events fire and the lane handlers cannot loop back
                // into another change.
                if (_selectedConveyor == value)
                    return;

                _selectedConveyor = value;

                // The grid is updated before the notifications, so handlers of the events below
                // already see the matching tick.
                SelectConveyor(_selectedConveyor);

                RaisePropertyChanged(nameof(SelectedConveyor));
                _afterChangeEventManager.Raise(this, AfterChangeEventArgs.EmptyAfterChange);
                _elementChangedEventManager.Raise(this, new ElementChangedEventArgs(this));
            }
        }

        private void SelectConveyor(ConveyorId conveyorId)
        {
            // ConveyorId.Empty clears every lane; this is how a selection is removed.
            if (conveyorId == ConveyorId.Empty)
            {
                foreach (var laneViewModel in Lanes)
                {
                    laneViewModel.DeselectAll();
                }
				return;
            }

            // Out-of-range ids are ignored silently: with 2 lanes, lane 3 leaves the grid
            // unchanged while SelectedConveyor still holds that id. Lane 2 conveyor 3 maps to
            // Lanes[1].Conveyors[2].
            if (conveyorId.LaneNo > Lanes.Count)
                return;

            var lane = Lanes[_selectedConveyor.LaneNo - 1];

            if (conveyorId.ConveyorNo > lane.Conveyors.Count)
                return;

			var conveyor = lane.Conveyors[conveyorId.ConveyorNo - 1];

            // Excluded conveyors have IsEnabled false, so setting one of them from code leaves it
            // unticked.
            if (conveyor.IsSelected.IsEnabled)
                conveyor.IsSelected.Value = true;
        }

        /// <summary>
        /// Lanes are disposed only on the first call with disposing true; the base class is called
        /// every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    foreach (var laneViewModel in Lanes)
                    {
                        laneViewModel.Dispose();
                    }
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
