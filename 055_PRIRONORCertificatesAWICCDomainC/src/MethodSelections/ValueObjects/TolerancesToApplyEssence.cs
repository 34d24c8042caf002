using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects
{
    /// <summary>
    /// The tolerance choices as entered, each with whether it may be chosen (unlocked):
    /// legal verification or certification and MID allow the OIML tolerances only, and a device
    /// without e has no OIML tolerance. <see cref="TolerancesToApply"/> is the checked form.
    /// </summary>
    public class TolerancesToApplyEssence : ValueObject
    {
        protected TolerancesToApplyEssence() { }

        protected TolerancesToApplyEssence(IReadOnlyDictionary<TolerancesToApplyType, bool> selection,
            bool legalVerification, bool legalCertification, bool mid, bool hasNoEValue)
        {
            var oimlOnly = legalVerification || legalCertification || mid;
            Lockable<bool> Choice(TolerancesToApplyType type, bool locked) =>
                new(selection.TryGetValue(type, out var selected) && selected, locked);

            None = Choice(TolerancesToApplyType.None, oimlOnly);
            OimlInitial = Choice(TolerancesToApplyType.OimlInitial, hasNoEValue);
            OimlInService = Choice(TolerancesToApplyType.OimlInService, hasNoEValue);
            NistAcceptance = Choice(TolerancesToApplyType.NistAcceptance, oimlOnly);
            NistMaintenance = Choice(TolerancesToApplyType.NistMaintenance, oimlOnly);
            CustomTolerance = Choice(TolerancesToApplyType.CustomTolerance, oimlOnly);
        }

        public Lockable<bool> None { get; private set; }
        public Lockable<bool> OimlInitial { get; private set; }
        public Lockable<bool> OimlInService { get; private set; }
        public Lockable<bool> NistAcceptance { get; private set; }
        public Lockable<bool> NistMaintenance { get; private set; }
        public Lockable<bool> CustomTolerance { get; private set; }

        /// <summary>
        /// Each choice with whether it is selected.
        /// </summary>
        public IReadOnlyDictionary<TolerancesToApplyType, bool> Selection => new Dictionary<TolerancesToApplyType, bool>
        {
            [TolerancesToApplyType.None] = None.Value,
            [TolerancesToApplyType.OimlInitial] = OimlInitial.Value,
            [TolerancesToApplyType.OimlInService] = OimlInService.Value,
            [TolerancesToApplyType.NistAcceptance] = NistAcceptance.Value,
            [TolerancesToApplyType.NistMaintenance] = NistMaintenance.Value,
            [TolerancesToApplyType.CustomTolerance] = CustomTolerance.Value
        };

        public IEnumerable<TolerancesToApplyType> Selected => Selection.Where(x => x.Value).Select(x => x.Key);

        /// <summary>Nothing chosen yet; no legal service, no MID.</summary>
        public static TolerancesToApplyEssence Create(DeviceDescriptor deviceDescriptor)
        {
            if (deviceDescriptor == null) throw new ArgumentNullException(nameof(deviceDescriptor));
            return new TolerancesToApplyEssence(new Dictionary<TolerancesToApplyType, bool>(), false, false, false,
                deviceDescriptor.HasNoEValue);
        }

        public static TolerancesToApplyEssence Create(TolerancesToApplyCandidate candidate, bool legalVerification,
            bool legalCertification, DeviceDescriptor deviceDescriptor, bool mid)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            if (deviceDescriptor == null) throw new ArgumentNullException(nameof(deviceDescriptor));
            return new TolerancesToApplyEssence(FromCandidate(candidate), legalVerification, legalCertification, mid,
                deviceDescriptor.HasNoEValue);
        }

        /// <summary>
        /// MID switched on or off: the choices stay, what may be chosen follows.
        /// </summary>
        public void OnMIDChange(bool mid, bool legalVerification, bool legalCertification, DeviceDescriptor deviceDescriptor)
        {
            if (deviceDescriptor == null) throw new ArgumentNullException(nameof(deviceDescriptor));
            var relocked = new TolerancesToApplyEssence(Selection, legalVerification, legalCertification, mid,
                deviceDescriptor.HasNoEValue);
            None = relocked.None;
            OimlInitial = relocked.OimlInitial;
            OimlInService = relocked.OimlInService;
            NistAcceptance = relocked.NistAcceptance;
            NistMaintenance = relocked.NistMaintenance;
            CustomTolerance = relocked.CustomTolerance;
        }

        private static IReadOnlyDictionary<TolerancesToApplyType, bool> FromCandidate(TolerancesToApplyCandidate candidate) =>
            new Dictionary<TolerancesToApplyType, bool>
            {
                [TolerancesToApplyType.None] = candidate.None,
                [TolerancesToApplyType.OimlInitial] = candidate.OimlInitial,
                [TolerancesToApplyType.OimlInService] = candidate.OimlInService,
                [TolerancesToApplyType.NistAcceptance] = candidate.NistAcceptance,
                [TolerancesToApplyType.NistMaintenance] = candidate.NistMaintenance,
                [TolerancesToApplyType.CustomTolerance] = candidate.CustomTolerance
            };

        protected override IEnumerable<object> GetEqualityComponents() => Selected.Cast<object>();
    }
}
