using NorreRo.Core.Common;

namespace NorreRo.Barcode.ViewModel.BarcodeReaderDetails
{
    /// <summary>
    /// Class that implements the validation rules for <see cref="BarcodeReaderDetailsViewModel"/>
    /// </summary>
    public class BarcodeReaderDetailsViewModelValidator : BaseValidator<BarcodeReaderDetailsViewModel>
    {

    }
}
