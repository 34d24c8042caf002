/*
 * Base for validators of XrPv child view models. It fixes the certificate type to
 * IXrPvCertificate, so subclasses name only the reading and its parent test view model, as the
 * visual inspection validator does.
 */
#region

using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;

#endregion

namespace NorreRo.XrPv.ViewModels
{
    public abstract class XrPvReadingValidator<TR, TV> : MiraCalBaseReadingValidator<TR, TV, IXrPvCertificate>
        where TR : BaseReadingViewModel<TV, IXrPvCertificate>
        where TV : BaseTestViewModel<IXrPvCertificate>
    {
        protected XrPvReadingValidator()
        {
        }
    }
}
