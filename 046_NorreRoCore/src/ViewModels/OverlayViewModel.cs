/*
 * Holds the text and visibility of an overlay and notifies bindings on each change. Setting
 * Visibility also reports to ScreenEventManager whether the overlay is shown.
 */
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Utils;
using System.Windows;

namespace NorreRo.Core.ViewModels
{
    public class OverlayViewModel : NotifyPropertyBase
    {
        private string _focusText;
        private Visibility _visibility;

        public string FocusText
        {
            get { return _focusText; }
            set
            {
                _focusText = value;
                RaisePropertyChanged(() => FocusText);
            }
        }

        public Visibility Visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
                RaisePropertyChanged(() => Visibility);

                // Only Visible reports true, while Hidden and Collapsed both report false. The
                // report is raised even when the value is unchanged.
                if (_visibility == Visibility.Visible)
                {
                    ScreenEventManager.RaiseOverlayVisibility(true);
                }
                else
                {
                    ScreenEventManager.RaiseOverlayVisibility(false);
                }
            }
        }
    }
}
