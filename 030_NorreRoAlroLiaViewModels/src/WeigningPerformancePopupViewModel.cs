/*
 * Popup tied to an eccentricity screen model that lets the user either skip the As Found weighing
 * performance run or carry on, acting on that model's certificate and navigation.
 */
using System.Windows.Input;
using ISFS.WPF.Core;
using NorreRo.Core.ViewModels;

namespace NorreRo.AlroLia.ViewModels
{
    public class WeigningPerformancePopupViewModel : PopupBaseViewModel
    {
        private readonly EccentricityViewModel _model;

        public WeigningPerformancePopupViewModel(EccentricityViewModel model)
            : base(model.GetScreenName())
        {
            _model = model;
            UpdateTranslations(true);
        }

        /// <summary>
        /// Closes first, then sets the certificate's skip flag that
        /// WeighingPerformanceViewModel.ShouldDisplay reads, and finally opens the customer repair
        /// popup. A new command is created on each access.
        /// </summary>
        public ICommand SkipTestingCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    Close();
                    _model.CurrentCertificate.SkipAsFoundWeighingPerformance = true;
                    ShowPopup(new CustomerRepairViewModel(_model));
                });
            }
        }

        public ICommand ContinueTestingCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    Close();
                    _model.EccentricityCompleted();
                    _model.MoveNext(_model);
                });
            }
        }

        public override string TranslationName
        {
            // Falls back to AlroLia whenever the model reference is null.
            get { return _model != null ? _model.TranslationName : "AlroLia"; }
        }
    }
}
