using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.ACC.Models;

namespace NorreRo.Acc.ViewModels
{
    /// <summary>
    /// An ACC setup or final screen: it works on the ACC certificate, shows the sample or worksheet
    /// watermark, and checks the certificate's specification (SCC file) for changes made on it
    /// before moving on.
    /// </summary>
    public abstract class AccBaseViewModel : MiraCalBaseViewModel<IAccCertificate>
    {
        protected AccBaseViewModel(IAccCertificate certificate, string screenName) : base(certificate, screenName)
        {
            NumberFormatBase = "F";
            Header = new AccGenericHeaderViewModel(this, screenName);
            Footer = new AccGenericFooterViewModel(this);
            OnMovingNext += () => CurrentCertificate.Specification?.VerifyChanges(this);
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            UpdateWaterMark();
            Translations.CollectionChanged += (sender, e) => UpdateWaterMark();
        }

        /// <summary> ACC screens pass no errors or messages up to a parent. </summary>
        public override void UpdateParentErrors()
        {
        }

        public override void UpdateParentMessages()
        {
        }

        public override IEnumerable<Message> GetChildMessages() => Enumerable.Empty<Message>();

        public override bool GetUserAcceptance() => true;

        private void UpdateWaterMark() =>
            WaterMarkText = CurrentCertificate.IsSample ? Translations["Sample"] : CurrentCertificate.IsWorksheet ? Translations["Worksheet"] : null;
    }

    public class AccGenericHeaderViewModel : GenericHeaderViewModel<IAccCertificate>
    {
        public AccGenericHeaderViewModel(MiraCalBaseViewModel<IAccCertificate> viewModel, string screenName) : base(viewModel, screenName)
        {
        }
    }

    public class AccGenericFooterViewModel : GenericFooterViewModel
    {
        public AccGenericFooterViewModel(MiraCalBaseViewModel viewModel) : base(viewModel)
        {
        }
    }

    public class AccFinalFooterViewModel : FinalFooterViewModel
    {
        public AccFinalFooterViewModel(MiraCalBaseViewModel viewModel) : base(viewModel)
        {
        }
    }
}
