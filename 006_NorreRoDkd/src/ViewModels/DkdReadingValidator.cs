/*
 * Fixes the shared reading validator's certificate type to the DKD certificate. Concrete reading
 * validators derive from it and add their own rules. It defines no rules of its own.
 */
using FluentValidation;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Dkd.Models;
using System.Resources;
using NorreRo.Core.Resources;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Dkd.ViewModels
{
    public abstract class DkdReadingValidator<TR, TV> : MiraCalBaseReadingValidator<TR, TV, IDkdCertificate>
        where TR : BaseReadingViewModel<TV, IDkdCertificate>
        where TV : BaseTestViewModel<IDkdCertificate>
    {
        protected DkdReadingValidator()
        {
        }
    }
}
