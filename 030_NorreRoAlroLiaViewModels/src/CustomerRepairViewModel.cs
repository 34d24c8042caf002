/*
 * A popup opened from either the eccentricity or the weighing performance screen lets the user
 * skip the remaining tests or continue them. Each constructor stores one owning model and leaves
 * the other null. The commands and TranslationName act only on the model that is set. Both
 * commands close the popup, mark the owning step complete and ask that model to move to the next
 * screen. Skipping also sets flags on the certificate.
 */
using ISFS.WPF.Core;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.ALROLIA.Models;

namespace NorreRo.AlroLia.ViewModels
{
    public class CustomerRepairViewModel : PopupBaseViewModel
    {
        #region Constructors

        /// <summary>
        /// Only the field for the model passed to the constructor is set, and the other stays null.
        /// Every member relies on this to find the screen that opened the popup.
        /// </summary>
        private readonly EccentricityViewModel _modelEcc;
        private readonly WeighingPerformanceViewModel _modelWp;
        public CustomerRepairViewModel(EccentricityViewModel  model) : base(model.GetScreenName())
        {
            _modelEcc = model;
            UpdateTranslations(true);
        }

        public CustomerRepairViewModel(WeighingPerformanceViewModel model)
            : base(model.GetScreenName())
        {
            _modelWp = model;
            UpdateTranslations(true);
        }

        #endregion
        
        #region Public Commands

        /// <summary>
        /// Each read of the property builds a new DelegateCommand, and that command checks both
        /// fields when it runs.
        /// </summary>
        public System.Windows.Input.ICommand SkipTestingCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    Close();
                    if (_modelEcc != null)
                    {
                        // These flags are set before EccentricityCompleted and MoveNext run. The
                        // certificate therefore already records skipping to service
                        // recommendations, with no additional procedures and no weighing
                        // performance.
                        _modelEcc.CurrentCertificate.SkipToServiceRecommendations = true;
                        _modelEcc.CurrentCertificate.PerformAdditionalTestProcedures = false;
                        _modelEcc.CurrentCertificate.PerformWeighingPerformance = false;
                        _modelEcc.EccentricityCompleted();
                        _modelEcc.MoveNext(_modelEcc);
                    }
                    if (_modelWp != null)
                    {
                        // Unlike the eccentricity branch, PerformWeighingPerformance is left
                        // unchanged. PerformAdditionalTestProcedures is cleared after
                        // WeighingPerformanceCompleted but before MoveNext.
                        _modelWp.CurrentCertificate.SkipToServiceRecommendations = true;
                        _modelWp.WeighingPerformanceCompleted();
                        _modelWp.CurrentCertificate.PerformAdditionalTestProcedures = false;
                        // The argument passed is the weighing performance model that opened
                        // the popup.
                        _modelWp.MoveNext(_modelWp);
                    }
                });
            }
        }

        public System.Windows.Input.ICommand ContinueTestingCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Continuing changes no certificate flags. It only completes the owning step
                    // and navigates from it.
                    Close();
                    if (_modelEcc != null)
                    {
                        _modelEcc.EccentricityCompleted();
                        _modelEcc.MoveNext(_modelEcc);
                    }
                    if (_modelWp != null)
                    {
                        _modelWp.WeighingPerformanceCompleted();
                        _modelWp.MoveNext(_modelWp);
                    }
                });
            }
        }

        public override string TranslationName
        {
            get
            {
                // The translation set follows the screen that opened the popup, with "ALROLIA" used
                // when neither model is set.
                if (_modelEcc != null)
                {
                    return _modelEcc.TranslationName;
                }
                if (_modelWp != null)
                {
                    return _modelWp.TranslationName;
                }
                return "ALROLIA";
            }
        }

        #endregion
    }
}
