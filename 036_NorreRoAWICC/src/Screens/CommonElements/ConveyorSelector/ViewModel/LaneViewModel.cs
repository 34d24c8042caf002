/*
 * Represents one lane as an ordered list of conveyors and, when a conveyor is ticked through its
 * own property, clears the others in the lane. Each conveyor's SelectionChanged is routed to
 * ConveyorSelectionChanged, which does the clearing and then raises ConveyorSelected so the owner
 * can clear the other lanes. DeselectAll and ExcludeConveyors let the owner reset or disable
 * conveyors, and disposing the lane disposes its conveyors.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace NorreRo.AWICC.Screens.CommonElements.ConveyorSelector.ViewModel
{
    public class LaneViewModel : IDisposable
    {
        private bool _enabled;
        private bool _isDisposed;

        public event EventHandler ConveyorSelected;

        public int LaneNo { get; }

        public ObservableCollection<ConveyorViewModel> Conveyors { get; } = new ObservableCollection<ConveyorViewModel>();

        /// <summary>
        /// Gives ConveyorId.Empty when nothing is ticked; if several are ticked, the first in lane
        /// order wins.
        /// </summary>
        public ConveyorId SelectedConveyorId => Conveyors.FirstOrDefault(x => x.IsSelected)?.ConveyorId ?? ConveyorId.Empty;

        public bool Enabled
        {
            get => _enabled;
            // Applies the same flag to both the value and the enabled state of every conveyor in
            // the lane.
            set
            {
                if (value == _enabled)
                    return;

                _enabled = value;

                foreach (var conveyorViewModel in Conveyors)
                {
					conveyorViewModel.IsSelected.Value = _enabled;
                    conveyorViewModel.IsSelected.IsEnabled = _enabled;
                }
            }
        }

        public LaneViewModel(int laneNo, int conveyorsCount)
        {
            LaneNo = laneNo;
            // Conveyor numbers start at 1, so lane 2 with 3 conveyors gets the ids (2,1), (2,2)
            // and (2,3).
            for (var conveyorNo = 0; conveyorNo < conveyorsCount; conveyorNo++)
            {
                var conveyorVieWModel = new ConveyorViewModel(new ConveyorId(LaneNo, conveyorNo + 1));
                Conveyors.Add(conveyorVieWModel);

                conveyorVieWModel.SelectionChanged += ConveyorSelectionChanged;
            }
        }

        private void ConveyorSelectionChanged(object sender, EventArgs e)
        {
            var model = (ConveyorViewModel) sender;

            // Unticking is ignored, which keeps DeselectAll and the loop below from raising
            // ConveyorSelected again.
            if (!model.IsSelected)
                return;

            // Compared by id rather than by reference, so the sender stays ticked.
            foreach (var conveyorViewModel in Conveyors.Where(x => x.ConveyorId != model.ConveyorId))
            {
                conveyorViewModel.IsSelected.Value = false;
            }

            ConveyorSelected?.Invoke(this, EventArgs.Empty);
        }

        public void DeselectAll()
        {
            foreach (var conveyorViewModel in Conveyors)
            {
                conveyorViewModel.IsSelected.Value = false;
            }
        }

        /// <summary>
        /// Only disables the matching checkboxes and leaves their current values as they are; ids
        /// that belong to other lanes find no match.
        /// </summary>
        public void ExcludeConveyors(ConveyorId[] excludedConveyors)
        {
            if (excludedConveyors == null)
                throw new ArgumentNullException(nameof(excludedConveyors));

            foreach (var excludedConveyor in excludedConveyors)
            {
                var conveyor = Conveyors.FirstOrDefault(x => x.ConveyorId == excludedConveyor);

                if (conveyor != null)
                {
                    conveyor.IsSelected.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Conveyors are disposed once, on the first call with disposing true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    foreach (var conveyorViewModel in Conveyors)
                    {
                        conveyorViewModel.Dispose();
                    }
                }

                _isDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
