using NorreRo.Core.ViewModels;

namespace NorreRo.Barcode.ViewModel
{
    /// <summary>
    /// Footer of the barcode screens; behaviour comes from the base footer.
    /// </summary>
    public class BarcodeGenericCertificateFooterViewModel : GenericFooterViewModel
    {
        public BarcodeGenericCertificateFooterViewModel(MiraCalBaseViewModel viewModel) : base(viewModel)
        {
        }
    }
}
