using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Acc.ViewModels
{
    /// <summary>
    /// Device screen: how the balance under test is read (display mode, Max - n·d) and how the
    /// test loads are applied and captured (substitution method, calibrated mass values, LMDC).
    /// A stored specification (SCC file) fills it on entry when it is to be used.
    /// </summary>
    public class DeviceViewModel : AccBaseViewModel
    {
        private DisplayMode _selectedDisplayMode;
        private bool _useMaxNMinusD;
        private bool _useSubstitutionMethod;
        private bool _useCmv;
        private bool _useLmdc;

        public DeviceViewModel(IAccCertificate certificate, string screenName) : base(certificate, screenName)
        {
        }

        public DisplayMode SelectedDisplayMode
        {
            get => _selectedDisplayMode;
            set { _selectedDisplayMode = value; RaisePropertyChanged(() => SelectedDisplayMode); }
        }

        public bool UseMaxNMinusD
        {
            get => _useMaxNMinusD;
            set { _useMaxNMinusD = value; RaisePropertyChanged(() => UseMaxNMinusD); }
        }

        public bool UseSubstitutionMethod
        {
            get => _useSubstitutionMethod;
            set { _useSubstitutionMethod = value; RaisePropertyChanged(() => UseSubstitutionMethod); }
        }

        public bool UseCmv
        {
            get => _useCmv;
            set { _useCmv = value; RaisePropertyChanged(() => UseCmv); }
        }

        public bool UseLmdc
        {
            get => _useLmdc;
            set { _useLmdc = value; RaisePropertyChanged(() => UseLmdc); }
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            var specification = CurrentCertificate.Specification;
            if (specification != null && specification.ShouldUse)
            {
                SelectedDisplayMode = specification.DisplayMode;
                UseMaxNMinusD = specification.UseMaxNMinusD;
                UseSubstitutionMethod = specification.UseSubstitutionMethod;
            }
            else
            {
                LoadFromCertificate();
            }
            UseCmv = CurrentCertificate.UseCmv;
            UseLmdc = CurrentCertificate.UseLmdc;
        }

        public override void Restore(Options option)
        {
            base.Restore(option);
            LoadFromCertificate();
        }

        protected override void Save()
        {
            base.Save();
            CurrentCertificate.SelectedDisplayMode = SelectedDisplayMode;
            CurrentCertificate.Device.IsMaxNMinusD = UseMaxNMinusD;
            CurrentCertificate.UseSubstitutionMethod = UseSubstitutionMethod;
            CurrentCertificate.UseCmv = UseCmv;
            CurrentCertificate.UseLmdc = UseLmdc;

            // Numbered once, as Dkd's device screen numbers its certificates: user-counter-date-code (ACC or CTR, as
            // started), "-S" and the sample counter for a sample; the counter advances after the id is built.
            if (CurrentCertificate.CertificateId == null)
            {
                var user = ProxyAccess.Get<PRIRONOR.Certificates.Common.Utils.IDsmUtilitiesWrapper>().GetDsmUserName();
                var sample = CurrentCertificate.IsSample;
                CurrentCertificate.CertificateId = string.Format("{0}-{1:000}-{2}-{3}{4}", user,
                    sample ? NorreRo.Core.Common.CertificateCounterAccess.GetSampleCounter() : NorreRo.Core.Common.CertificateCounterAccess.GetCounter(),
                    System.DateTime.Now.ToString("MMddyy"), CurrentCertificate.IsAcc ? AccCertificate.ACCDocumentPrefixCode : AccCertificate.CTRDocumentPrefixCode, sample ? "-S" : string.Empty);
                if (sample) NorreRo.Core.Common.CertificateCounterAccess.IncrementSampleCounter();
                else NorreRo.Core.Common.CertificateCounterAccess.IncrementCounter();
            }
        }

        private void LoadFromCertificate()
        {
            SelectedDisplayMode = CurrentCertificate.SelectedDisplayMode;
            UseMaxNMinusD = CurrentCertificate.Device.IsMaxNMinusD;
            UseSubstitutionMethod = CurrentCertificate.UseSubstitutionMethod;
        }
    }
}
