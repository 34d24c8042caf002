/*
 * Wraps an OverlayViewModel with a screen position. It forwards Visibility and FocusText to the
 * inner model and raises its own change notifications for them, because the inner model's events
 * come from a different object.
 */
using PRIRONOR.Certificates.Common.Utils;
using System.Windows;

namespace NorreRo.Core.ViewModels
{
    public class OverlayViewModelWrapper : NotifyPropertyBase
    {
        private int _overlayTop;
        private int _overlayLeft;
        private OverlayViewModel _overlayModel;

        public OverlayViewModelWrapper(OverlayViewModel overlayVM)
        {
            // The forwarding properties read through OverlayModel, so it must be non-null before
            // they are used.
            OverlayModel = overlayVM;
        }

        public int OverlayTop
        {
            get { return _overlayTop; }
            set
            {
                _overlayTop = value;
                RaisePropertyChanged(() => OverlayTop);
            }
        }

        public int OverlayLeft
        {
            get { return _overlayLeft; }
            set
            {
                _overlayLeft = value;
                RaisePropertyChanged(() => OverlayLeft);
            }
        }

        public OverlayViewModel OverlayModel
        {
            get { return _overlayModel; }
            set
            {
                // Replacing the model announces only OverlayModel, so bindings to Visibility and
                // FocusText are not re-announced here.
                _overlayModel = value;
				RaisePropertyChanged(() => OverlayModel);
            }
        }

        public Visibility Visibility
        {
            get { return OverlayModel.Visibility; }
            set
            {
                // Setting the value through the wrapper also triggers the inner model's
                // ScreenEventManager report.
                OverlayModel.Visibility = value;
                RaisePropertyChanged(() => Visibility);
            }
        }

        public string FocusText
        {
            get { return OverlayModel.FocusText; }
            set
            {
                OverlayModel.FocusText = value;
                RaisePropertyChanged(() => FocusText);
            }
        }
    }
}
