/*
 * Footer for the final report screen that picks which action its save-and-close command runs. If
 * the screen's view model implements `IDcsrStartBaseViewModel`, the command runs
 * `SaveAndCloseOrDoDcsr`; otherwise it runs the plain `SaveAndClose`. Either way it is gated by
 * `CanSaveAndClose`.
 */
using ISFS.WPF.Core;
using DelegateCommand = VALTEMEX.WPF.Core.DelegateCommand;

using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;

using PRIRONOR.Certificates.DCSR.Models;

namespace NorreRo.Core.ViewModels.Dcsr
{
    public abstract class DcsrFinalFooterViewModel<TCertificate>
        : FinalFooterViewModel
        where TCertificate : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
    {
        /// <summary>
        /// Defaults to true; only the two-argument constructor can turn it off.
        /// </summary>
        public bool ShowSaveCommand { get; set; } = true;
        /// <summary>
        /// Cached command, built on first access of `SaveAndCloseCommand`.
        /// </summary>
        private DelegateCommand _saveAndCloseCommand;




        public DcsrFinalFooterViewModel(MiraCalBaseViewModel<TCertificate> viewModel) : base(viewModel)
        {
        }

        /// <summary>
        /// Chains to the single-argument constructor, then overrides the flag.
        /// </summary>
        public DcsrFinalFooterViewModel(MiraCalBaseViewModel<TCertificate> viewModel, bool showSaveCommand) : this(viewModel)
        {
            ShowSaveCommand = showSaveCommand;
        }


        public override DelegateCommand SaveAndCloseCommand
        {
            get
            {
                // The interface check runs on every get, but after the first get the cached
                // command is returned. The action chosen on that first call stays for the footer's
                // lifetime.
                var vm = ViewModel as IDcsrStartBaseViewModel;
                if (vm != null)
                {
                    return _saveAndCloseCommand ??
                           (_saveAndCloseCommand = new DelegateCommand(vm.SaveAndCloseOrDoDcsr,ViewModel.CanSaveAndClose));
                }
                return _saveAndCloseCommand ??
                           (_saveAndCloseCommand = new DelegateCommand(ViewModel.SaveAndClose,
                               ViewModel.CanSaveAndClose));
            }
        }


    }
}
