/*
 * Fixes the shared test validator's certificate type to the DKD certificate. It adds no rules
 * itself; derived validators supply them.
 */
using FluentValidation;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Common;
using NorreRo.Core.Resources;
using NorreRo.Dkd.Models;
using System.Resources;

namespace NorreRo.Dkd.ViewModels
{
    public abstract class DkdTestValidator<TV> : MiraCalBaseTestValidator<TV, IDkdCertificate> where TV : BaseTestViewModel<IDkdCertificate>
    {
        protected DkdTestValidator()
        {
        }
    }
}
