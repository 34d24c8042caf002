using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VALTEMEX.WPF.Core;
using NorreRo.Core.Common;
using DoubleUpDown = Microsoft.Windows.Controls.DoubleUpDown;

namespace NorreRo.Core.ViewModels
{
    /// <summary>
    /// </summary>
    [Serializable]
    public abstract class GenericFooterViewModel : BaseFooterViewModel
    {
        private DependencyObject _lastFocus;
        private string _focusText;
        private double _top;
        private double _left;
        /// <param name="viewModel"> </param>
        protected GenericFooterViewModel(MiraCalBaseViewModel viewModel) : base(viewModel)
        {
            ViewModel = viewModel;
            ViewModel.IsValidChanged += IsValidChanged;
            ViewModel.OnKeyboardFocusChanged += ViewModelOnOnKeyboardFocusChanged;
            // The overlay starts hidden and is shown only once a control with ControlOverlay
            // enabled takes keyboard focus.
            OverlayModel = new OverlayViewModel{Visibility = Visibility.Collapsed};
        }
        
        private void ViewModelOnOnKeyboardFocusChanged(object sender, KeyboardFocusChangedEventArgs e)
        {
            // NewFocus may not be a DependencyObject, in which case focus is null and is passed to
            // ControlOverlay.GetEnable as is.
            DependencyObject focus = e.NewFocus as DependencyObject;
            if (ControlOverlay.GetEnable(focus))
            {
                if(e.NewFocus is TextBox)
                {
                    // Before hooking the new box, the previous TextChanged subscription is removed
                    // so that only one text box feeds FocusText.
                    ClearLastFocus();
                    TextBox prev = e.NewFocus as TextBox;
                    _lastFocus = prev;
                    FocusText = prev.Text;
                    prev.TextChanged += TextBoxTextChanged;
                }
                // A DoubleUpDown hosts an inner TextBox, so the overlay follows that inner box's
                // text. If the focused TextBox is itself inside a DoubleUpDown, this block
                // replaces the hook set just above.
                var parent = focus.GetParent<DoubleUpDown>();
                if (parent != null)
                {
                    ClearLastFocus();
                    TextBox prev = parent.GetChild<TextBox>();
                    _lastFocus = prev;
                    FocusText = prev.Text;
                    prev.TextChanged += TextBoxTextChanged;
                }

                // The overlay is shown for any enabled control, even one that is neither a TextBox
                // nor inside a DoubleUpDown. In that case FocusText keeps its last value.
                OverlayModel.Visibility = Visibility.Visible;
            }
            else
            {
                OverlayModel.Visibility = Visibility.Collapsed;
            }
        }

        private void TextBoxTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            var current = sender as TextBox;
            if (current != null)
            {
                // This mirrors each edit of the tracked box into FocusText and, through its
                // setter, into the overlay.
                FocusText = current.Text;
            }
        }

        private void ClearLastFocus()
        {
            if (_lastFocus == null)
            {
                return;
            }
            // A tracked TextBox is unhooked directly. The else path handles a stored element that
            // is not itself a TextBox.
            if (_lastFocus is TextBox)
            {
                (_lastFocus as TextBox).TextChanged -= TextBoxTextChanged;
                _lastFocus = null;
            }
            else
            {
                // For other elements, the enclosing DoubleUpDown is looked up and its inner
                // TextBox is unhooked. If there is no such parent, _lastFocus ends up null without
                // unsubscribing.
                DependencyObject parent = _lastFocus.GetParent<DoubleUpDown>();
                _lastFocus = parent;
                if (parent != null)
                {
                    _lastFocus.GetChild<TextBox>().TextChanged -= TextBoxTextChanged;
                    _lastFocus = null;
                }
            }
        }

        private void IsValidChanged()
        {
            MovePreviousCommand.RaiseCanExecuteChanged();
            // This is the same re-evaluation as in the final footer, but it covers MoveNext rather
            // than SaveAndClose.
            MoveNextCommand.RaiseCanExecuteChanged();
        }

        #region Commands

        private DelegateCommand _movePreviousCommand;
        private DelegateCommand _moveNextCommand;
        private DelegateCommand _cancelCommand;

        /// <summary>
        /// </summary>
        public DelegateCommand MovePreviousCommand
        {
            get { return _movePreviousCommand ?? (_movePreviousCommand = new DelegateCommand(ViewModel.MovePrevious, ViewModel.CanMovePrevious)); }
        }

        /// <summary>
        /// </summary>
        public DelegateCommand MoveNextCommand
        {
            get { return _moveNextCommand ?? (_moveNextCommand = new DelegateCommand(ViewModel.MoveNext, ViewModel.CanMoveNext)); }
        }

        /// <summary>
        /// </summary>
        public DelegateCommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(ViewModel.CancelCertificate, ViewModel.CanCancelCertificate)); }
        }

        /// <summary>
        /// </summary>
        public OverlayViewModel OverlayModel
        {
            get { return _overlayModel; }
            set
            {
                _overlayModel = value;
                RaisePropertyChanged(() => OverlayModel);
            }
        }

        private OverlayViewModel _overlayModel;

        public string FocusText
        {
            get { return _focusText; }
            set
            {
                _focusText = value;
                // OverlayModel is set in the constructor, so it is expected to be non-null here.
                // Assigning null to OverlayModel would make this setter throw.
                OverlayModel.FocusText = value;
                RaisePropertyChanged(() => FocusText);
            }
        }


        public double OverlayTop
        {
            get { return _top; }
            set
            {
                _top = value;
                RaisePropertyChanged(() => OverlayTop);
            }
        }

        public double OverlayLeft
        {
            get { return _left; }
            set
            {
                _left = value;
                RaisePropertyChanged(() => OverlayLeft);
            }
        }

        #endregion
    }
}
