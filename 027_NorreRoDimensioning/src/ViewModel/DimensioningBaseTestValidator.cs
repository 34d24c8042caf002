/*
 * FluentValidation base for dimensioning test view models that fails while IsFocusValid is not
 * true.
 */
using System.Diagnostics.CodeAnalysis;
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.DIM.Models;

namespace NorreRo.Dimensioning.ViewModel
{
    public abstract class DimensioningBaseTestValidator<T> : MiraCalBaseTestValidator<T, DimensioningCertificate>
        where T : DimensioningBaseTestViewModel
    {
        public DimensioningBaseTestValidator()
        {
            RuleFor(x => x.IsFocusValid).Equal(true)
                .WithMessage(x => x.Translations["AllFieldsRequireVerification"]);
        }
    }
}
