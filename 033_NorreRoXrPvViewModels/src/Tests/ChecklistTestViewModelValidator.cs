/*
 * Validates the checklist step against IXrPvCertificate only through what MiraCalBaseTestValidator
 * defines, since the empty constructor registers nothing.
 */
#region

using FluentValidation.Internal;
using PRIRONOR.Certificates.XrPv.XrPvModels;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;

#endregion



namespace NorreRo.XrPv.ViewModels.Tests
{
    /// <summary>
    /// Has no rules of its own.
    /// </summary>
    public class ChecklistTestViewModelValidator : MiraCalBaseTestValidator<ChecklistTestViewModel, IXrPvCertificate>
    {

        public ChecklistTestViewModelValidator()
		{
		}
    }
}
