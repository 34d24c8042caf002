/*
 * Answers the certificate remarks-reasons query by projecting three static reason collections into
 * lists of Lockable strings made from each reason's Name, returned together in one DTO without any
 * I/O.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetCertificateRemarksReasons
{
    public record GetCertificateRemarksReasonHandler : IRequestHandler<GetCertificateRemarksReasonsQuery, CertificateRemarksReasonsDto>
    {
        /// <summary>
        /// Completes synchronously: the DTO is built in memory and wrapped with Task.FromResult.
        /// </summary>
        public Task<CertificateRemarksReasonsDto> Handle(GetCertificateRemarksReasonsQuery request,
            CancellationToken cancellationToken)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            // Each ToList creates a new list per call, holding one Lockable per reason in the
            // order its Reasons collection enumerates; an empty collection yields an empty list.
            return Task.FromResult(new CertificateRemarksReasonsDto
            {
                NoEccentricityTestReasons = NoEccentricityTestReason.Reasons.Select(x=>new Lockable<string>(x.Name))
                    .ToList(),
                NoReproducibilityTestReason = NoReproducibilityTestReason.Reasons
                    .Select(x => new Lockable<string>(x.Name)).ToList(),
                NoAllConveyorsSelectedReasons =
                    NotAllConveyorsSelectedReason.Reasons.Select(x => new Lockable<string>(x.Name))
                        .ToList()
            });
        }
    }
}
