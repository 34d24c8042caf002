/*
 * Holds one Lockable flag per tolerance choice: none, the two OIML ones, the two NIST ones and a
 * custom tolerance.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply
{
    public sealed class TolerancesToApplyDto
    {
        public Lockable<bool> None { get; set; }
        public Lockable<bool> OimlInitial { get; set; }
        public Lockable<bool> OimlInService { get; set; }
        public Lockable<bool> NistAcceptance { get; set; }
        public Lockable<bool> NistMaintenance { get; set; }
        public Lockable<bool> CustomTolerance { get; set; }

        /// <summary>
        /// Parameter order differs from property order: customTolerance comes second, right after
        /// none, so positional callers must follow this list rather than the property layout.
        /// </summary>
        public TolerancesToApplyDto(bool none,
            bool customTolerance,
            bool oimlInitial,
            bool oimlInService,
            bool nistAcceptance,
            bool nistMaintenance)
        {
            None = new Lockable<bool>(none);
            CustomTolerance = new Lockable<bool>(customTolerance);
            OimlInitial = new Lockable<bool>(oimlInitial);
            OimlInService = new Lockable<bool>(oimlInService);
            NistAcceptance = new Lockable<bool>(nistAcceptance);
            NistMaintenance = new Lockable<bool>(nistMaintenance);
        }

        /// <summary>
        /// Leaves all six flags null; only this assembly can call it.
        /// </summary>
        internal TolerancesToApplyDto() { }
    }
}
