/*
 * Sets, for each correction factor item, which of its weight, AsFound and AsLeft values are locked
 * and which per-item actions are offered. The result depends on the correction factor type and the
 * certificate stage. CurrentStage is assigned by the owning state before evaluation, and a stage
 * matching neither AsFound nor AsLeft leaves the items untouched. The Package type takes
 * SetPackageState, and every other type, Global included, takes SetMatrixState. Each value is
 * rewrapped in a new Lockable holding the same number, so only its lock flag changes.
 */
using NorreRo.Common.Domain.Extensions;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Internal;
using NorreRo.Common.Domain.Common.ValueObjects;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Entities;
using PRIRONOR.Certificates.Shared.Types;


namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.State
{
    public class CorrectionFactorIndicationsState : ValidatableAbstractState<CorrectionFactorDto>, IEquatable<CorrectionFactorIndicationsState>
    {
        internal string CurrentStage { get; set; }
        
        public CorrectionFactorIndicationsState(CorrectionFactorDto obj) : base(obj)
        { }

        public override Task EvaluateValidState(CancellationToken cancellationToken)
        {
            // Any type name other than Package, including Matrix and Global, falls through to the
            // matrix rules.
            if (CurrentValue.CorrectionFactorType == CorrectionFactorType.Package.Name)
            {
                SetPackageState();
            }
            else
            {
                SetMatrixState();
            }
            return Task.CompletedTask;
        }

        public void SetPackageState()
        {
            // In AsFound all three values get true as the lock flag; in AsLeft only the AsLeft
            // value is left open.
            if (CurrentStage == CertificateStage.AsFound.Name)
            {
                CurrentValue?.CorrectionFactorListItems?.ForEach(c =>
                {
                    c.Weight = new Lockable<Numeric?>(c.Weight.Value, true);
                    c.AsFoundValue = new Lockable<Numeric?>(c.AsFoundValue.Value, true);
                    c.AsLeftValue = new Lockable<Numeric?>(c.AsLeftValue.Value, true);
                });
            }
            else if(CurrentStage == CertificateStage.AsLeft.Name)
            {
                CurrentValue?.CorrectionFactorListItems?.ForEach(c =>
                {
                    c.Weight = new Lockable<Numeric?>(c.Weight.Value, true);
                    c.AsFoundValue = new Lockable<Numeric?>(c.AsFoundValue.Value, true);
                    c.AsLeftValue = new Lockable<Numeric?>(c.AsLeftValue.Value, false);                    
                });
            }
        }
        
        public void SetMatrixState()
        {
            // Both matrix branches require SkipAsFound to be false; the skipped case is handled
            // separately after them.
            if (CurrentStage == CertificateStage.AsFound.Name && !CurrentValue.SkipAsFound)
            {
                CurrentValue?.CorrectionFactorListItems?.ForEach(c =>
                {
                    c.Weight = new Lockable<Numeric?>(c.Weight.Value, false);
                    // An empty AsFound is locked only when the item already has an AsLeft value.
                    // For example, AsLeft set with AsFound empty gives locked, while both set or
                    // both empty leave AsFound editable.
                    var asFoundValueLocked = !c.AsFoundValue.Value.HasValue && c.AsLeftValue.Value.HasValue;
                    c.AsFoundValue = new Lockable<Numeric?>(c.AsFoundValue.Value, asFoundValueLocked);
                    c.AsLeftValue = new Lockable<Numeric?>(c.AsLeftValue.Value, true);
                    c.RemoveIndicationEnabled = true;
                });
            }
            else if (CurrentStage == CertificateStage.AsLeft.Name && !CurrentValue.SkipAsFound)
            {
                CurrentValue?.CorrectionFactorListItems?.ForEach(c =>
                {
                    // True for an item that neither matches a matrix indication nor has an AsFound
                    // value; only such items keep their weight editable and may be removed.
                    var hasAsFoundOrManualIndication = (!c.IsMatchingMatrixIndication && !c.AsFoundValue.Value.HasValue);
                    c.Weight = new Lockable<Numeric?>(c.Weight.Value, !hasAsFoundOrManualIndication);
                    c.AsFoundValue = new Lockable<Numeric?>(c.AsFoundValue.Value, true);
                    // Once AsFound holds a value, AsLeft is editable only while AsLeftRequired is
                    // set; an item with no AsFound value always gets an editable AsLeft.
                    if (c.AsFoundValue.Value.HasValue)
                    {
                        c.AsLeftValue = new Lockable<Numeric?>(c.AsLeftValue.Value, !c.AsLeftRequired);
                    }
                    else
                    {
                        c.AsLeftValue = new Lockable<Numeric?>(c.AsLeftValue.Value, false);
                    }
                    
                    // The count reads only the values, which the loop rewraps but does not change,
                    // so it comes out the same for every item; with 10 or more AsLeft values,
                    // filling is offered for none.
                    var asLeftCount = CurrentValue.CorrectionFactorListItems.Where(d => d.AsLeftValue.Value.HasValue).ToList().Count;
                    // AsLeftRequired makes Fill and Clear mutually exclusive, and both are offered
                    // only for the Matrix type, not for other types routed here such as Global.
                    c.FillAsLeftEnabled = asLeftCount < 10 && c.AsFoundValue.Value.HasValue && !c.AsLeftRequired && CurrentValue.CorrectionFactorType == CorrectionFactorType.Matrix.Name;
                    c.ClearAsLeftEnabled = c.AsFoundValue.Value.HasValue && c.AsLeftRequired && CurrentValue.CorrectionFactorType == CorrectionFactorType.Matrix.Name;
                    c.RemoveIndicationEnabled = hasAsFoundOrManualIndication;
                });
            }

            // When AsFound is skipped, the AsLeft stage opens weight and AsLeft, locks AsFound and
            // allows removal. When AsFound is skipped during the AsFound stage, nothing in this
            // method changes the items.
            if (CurrentValue.SkipAsFound && CurrentStage == CertificateStage.AsLeft.Name)
            {
                CurrentValue?.CorrectionFactorListItems?.ForEach(c =>
                {
                    c.Weight = new Lockable<Numeric?>(c.Weight.Value, false);
                    c.AsFoundValue = new Lockable<Numeric?>(c.AsFoundValue.Value, true);
                    c.AsLeftValue = new Lockable<Numeric?>(c.AsLeftValue.Value, false);
                    c.RemoveIndicationEnabled = true;
                });
            }
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CorrectionFactorIndicationsState);
        }

        public bool Equals(CorrectionFactorIndicationsState other)
        {
            return other != null;
        }

        public override int GetHashCode()
        {
            return -1264047389;
        }
    }
}
