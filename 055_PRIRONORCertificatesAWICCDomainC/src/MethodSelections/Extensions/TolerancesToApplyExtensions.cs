using System;
using System.Linq;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions
{
    public static class TolerancesToApplyExtensions
    {
        /// <summary>
        /// The tolerance the tests are judged by: the one chosen (None when nothing is chosen).
        /// </summary>
        public static AwiccTolerance ToAwiccTolerance(this TolerancesToApplyEssence tolerances)
        {
            if (tolerances == null) throw new ArgumentNullException(nameof(tolerances));
            var selected = tolerances.Selected.Cast<TolerancesToApplyType?>().FirstOrDefault();
            return selected.HasValue ? AwiccTolerance.Create(selected.Value.ToString()).Value : AwiccTolerance.None;
        }
    }
}
