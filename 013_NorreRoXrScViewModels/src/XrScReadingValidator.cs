/*
 * Base for XrSc reading validators that fixes the certificate type to IXrScCertificate; TR is a
 * reading row view model and TV the test step view model that owns it.
 */
using FluentValidation;
using PRIRONOR.Certificates.XrSc.Models;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.XrSc.ViewModels.Tests;

namespace NorreRo.XrSc.ViewModels
{
    public abstract class XrScReadingValidator<TR, TV> : MiraCalBaseReadingValidator<TR, TV, IXrScCertificate>
        where TR : BaseReadingViewModel<TV, IXrScCertificate>
        where TV: BaseTestViewModel<IXrScCertificate>
    {
        protected XrScReadingValidator()
            : base()
        {
        }
    }
}
