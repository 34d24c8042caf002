using FluentValidation;
using NorreRo.Barcode.Model;
using NorreRo.Core.Common;

namespace NorreRo.Barcode.ViewModel
{
    /// <summary>
    /// Every barcode test fails validation until each of its fields has been verified.
    /// </summary>
    public abstract class BarcodeBaseTestViewModelValidator<T> : MiraCalBaseTestValidator<T, BarcodeCertificate>
        where T : BarcodeBaseTestViewModel
    {
        protected BarcodeBaseTestViewModelValidator()
        {
            RuleFor(x => x.IsFocusValid).Equal(true)
                .WithMessage(x => x.Translations["AllFieldsRequireVerification"]);
        }
    }
}
