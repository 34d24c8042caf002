/*
 * Rewrites the three reason lists of a CertificateRemarksReasonsDto. In each list, the entry whose
 * value equals the matching Other reason name is rebuilt as a new Lockable that carries the DTO's
 * OpenRemarksDisabled flag. Every other entry is copied across unchanged. The DTO is changed in
 * place and the same instance is returned, so callers see the rewritten lists through their own
 * reference.
 */
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Application;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetCertificateRemarksReasons;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using ISFS.Core;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.State
{
    public class MethodSelectionReasonStateManager : StateManagerEvaluator<CertificateRemarksReasonsDto>
    {
        /// <summary>
        /// Runs synchronously and completes at once through Task.FromResult. A null dto throws
        /// ArgumentNullException before any list is touched.
        /// </summary>
        public override Task<CertificateRemarksReasonsDto> EvaluateObjectState(CertificateRemarksReasonsDto dto, CancellationToken cancellationToken = default)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            var noEccentricityMeasurementReasons = new List<Lockable<string>>();
            dto.NoEccentricityTestReasons.ForEach(con =>
            {
                // Only an entry whose text matches the Other name takes on the OpenRemarksDisabled
                // flag. For example, with OpenRemarksDisabled true, an Other entry is re-created
                // with true, whatever state it held before.
                if (con.Value == NotAllConveyorsSelectedReason.Other.Name)
                {
                    noEccentricityMeasurementReasons.Add(new Lockable<string>(con.Value, dto.OpenRemarksDisabled));
                }
                else
                {
                    noEccentricityMeasurementReasons.Add(con);
                }
            });
            var noReproductibilityTestReasons = new List<Lockable<string>>();
            dto.NoReproducibilityTestReason.ForEach(con =>
            {
                if (con.Value == NoReproducibilityTestReason.Other.Name)
                {
                    noReproductibilityTestReasons.Add(new Lockable<string>(con.Value, dto.OpenRemarksDisabled));
                }
                else
                {
                    noReproductibilityTestReasons.Add(con);
                }
            });
            var noConveyorsSelectionTestReasons = new List<Lockable<string>>();
            dto.NoAllConveyorsSelectedReasons.ForEach(con =>
            {
                if (con.Value == NotAllConveyorsSelectedReason.Other.Name)
                {
                    noConveyorsSelectionTestReasons.Add(new Lockable<string>(con.Value, dto.OpenRemarksDisabled));
                }
                else
                {
                    noConveyorsSelectionTestReasons.Add(con);
                }
            });
            // The new lists replace the originals only after all three are built, and each keeps
            // its entries in their original order.
            dto.NoAllConveyorsSelectedReasons = noConveyorsSelectionTestReasons;
            dto.NoEccentricityTestReasons = noEccentricityMeasurementReasons;
            dto.NoReproducibilityTestReason = noReproductibilityTestReasons;
            return Task.FromResult(dto);
        }
    }
}
