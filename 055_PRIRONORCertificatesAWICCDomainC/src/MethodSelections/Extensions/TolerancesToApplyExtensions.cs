using System;
using System.Linq;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;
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

        /// <summary>
        /// The name of the tolerance a stored selection applies (None when nothing is chosen).
        /// </summary>
        public static string ToAwiccToleranceName(this TolerancesToApplyReadModel tolerances)
        {
            if (tolerances == null) throw new ArgumentNullException(nameof(tolerances));
            var selected =
                tolerances.OimlInitial ? TolerancesToApplyType.OimlInitial :
                tolerances.OimlInService ? TolerancesToApplyType.OimlInService :
                tolerances.NistAcceptance ? TolerancesToApplyType.NistAcceptance :
                tolerances.NistMaintenance ? TolerancesToApplyType.NistMaintenance :
                tolerances.CustomTolerance ? TolerancesToApplyType.CustomTolerance : TolerancesToApplyType.None;
            return selected.ToString();
        }
    }
}
