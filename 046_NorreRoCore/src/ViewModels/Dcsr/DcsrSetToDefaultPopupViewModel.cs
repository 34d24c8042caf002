/*
 * Confirmation popup that fills the parent's report with default answers. Confirming closes the
 * popup, replaces the report with the filled one, marks it as using default answers, and moves the
 * parent to its next step. Dismissing only closes the popup.
 */
using ISFS.WPF.Core;
using PRIRONOR.Certificates.Common.Models;
using System.Windows.Input;
using PRIRONOR.Certificates.DCSR.Models;

namespace NorreRo.Core.ViewModels.Dcsr
{
    public class DcsrSetToDefaultPopUpViewModel<TCertificate>
        : PopupBaseViewModel
        where TCertificate : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
    {
        private readonly QuestionsAndAnswersViewModel<TCertificate> _parentVm;

        public DcsrSetToDefaultPopUpViewModel(QuestionsAndAnswersViewModel<TCertificate> parentVm)
            : base(true,"SvcSetDefaultsPrompt")
        {
            _parentVm = parentVm;
        }

		/// <summary>
		/// Uses the parent's translation name, so texts come from the parent's translation set.
		/// </summary>
		public override string TranslationName
		{
		    get { return _parentVm.TranslationName; }
		}

		public ICommand CompleteCommand
		{
		    get
		    {
		        return new DelegateCommand(() =>
		        {
		            Close();
		            // The report is reassigned first, so the flag on the next line is set on the
		            // object returned by `FillReport`.
		            _parentVm.DcsrReport = _parentVm.FillReport(_parentVm.DcsrReport, false);
		            _parentVm.DcsrReport.SetDefaultAnswers = true;
					// A null parameter is passed on to `MoveNext`.
					_parentVm.MoveNext(null);
		        });
		    }
		}

		public ICommand DismissCommand
		{
		    get
		    {
		        return new DelegateCommand(() =>
		        {
		            Close();
		        });
		    }
		}
    }
}
