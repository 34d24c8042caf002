/*
 * Builds the weight-set view for a certificate. The certificate's own weight sets are loaded from
 * the repository, and the available weight sets are fetched through a mediator query. Both results
 * are combined before any mapping happens. Each certificate weight set is mapped to a DTO and
 * matched against the available list with WeightSetsComparer: a match supplies its calibration due
 * date and opinions, and otherwise the injected reviewers are asked directly. The finished list
 * and the use-CMV flag are both wrapped as lockable values whose lock follows the certificate's
 * edit permission.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.WeightSets.Queries.Handlers
{
    public class GetSelectedWeightSetsQueryHandler : IRequestHandler<GetSelectedWeightSetsQuery, Result<SelectedWeightSetsResponse, IValidationState>>
    {
        readonly IMediator _mediator;
        readonly ITypeMapper<WeightSetEntity, WeightSetDto> _weightSetMapper;
        /// <summary>
        /// Reviewers are consulted only for certificate weight sets that have no counterpart among
        /// the available ones.
        /// </summary>
        readonly IEnumerable<IReviewer<WeightSetEntity>> _reviewers;
        readonly ICertificateWeightSetsRepository _certificateWeightSetsRepo;

        public GetSelectedWeightSetsQueryHandler(
            IMediator mediator,
            ITypeMapper<WeightSetEntity, WeightSetDto> weightSetMapper,
            IEnumerable<IReviewer<WeightSetEntity>> weighSetReviewers,
            ICertificateWeightSetsRepository certificateWeightSetsRepo
        )
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _weightSetMapper = weightSetMapper ?? throw new ArgumentNullException(nameof(weightSetMapper));
            _reviewers = weighSetReviewers ?? throw new ArgumentNullException(nameof(weighSetReviewers));
            _certificateWeightSetsRepo = certificateWeightSetsRepo ?? throw new ArgumentNullException(nameof(certificateWeightSetsRepo));
        }

        public async Task<Result<SelectedWeightSetsResponse, IValidationState>> Handle(GetSelectedWeightSetsQuery request, CancellationToken cancellationToken)
        {
            // The repository load finishes before the mediator query is sent, so the two lookups
            // run one after the other.
            var certificateWeightSets = await _certificateWeightSetsRepo.GetCertificateWeightSets(cancellationToken).ConfigureAwait(true);
            var availableWeightSets = await _mediator.Send(new GetAvailableWeightSetsQuery(), cancellationToken).ConfigureAwait(true);

            // The lambda passed to Bind works on the combined value, a pair of the certificate
            // data (Item1) and the available DTOs (Item2), with the two validation states merged
            // by Flatten.
            return
                ValidationStateBuilder.Combine(certificateWeightSets, availableWeightSets, ValidationStateBuilder.Flatten)
                .Bind((wsData) =>
                {
                    var response = wsData.Item1.WeightSets
                        .Select(x =>
                        {
                            var dto = _weightSetMapper.Map(x.WeightSet);

                            // A match needs all nine compared fields to be equal. For example, an
                            // available set that differs only in IssueDate is not a match, so this
                            // entry falls through to the reviewers below.
                            var respDto = wsData.Item2.FirstOrDefault(weightSetDto => WeightSetsComparer.Compare(weightSetDto, dto) == 0);

                            if (respDto != null)
                            {
                                dto.CalibrationDueDate = respDto.CalibrationDueDate;
                                dto.Opinions = respDto.Opinions;
                            }
                            else
                            {
                                // Null opinions are dropped so the list holds only opinions a
                                // reviewer actually expressed.
                                dto.Opinions =
                                _reviewers
                                .Select(r => r.ExpressOpinion(x.WeightSet))
                                .Where(c => c != null)
                                .ToList();
                            }

                            // InUse always comes from the certificate entry, whether or not a
                            // match was found.
                            dto.InUse = x.Used;

                            return dto;
                        }).ToArray();

                    var readOnlyResponse = Array.AsReadOnly(response);

                    // Item1 must implement Domain.IEditable, otherwise the as-cast yields null and
                    // reading CanEdit throws. Both values are locked exactly when editing is not
                    // allowed.
                    return
                        ValidationStateBuilder.Pure(new SelectedWeightSetsResponse
                        {
                            UseCmv = new Shared.Types.Lockable<bool>(wsData.Item1.UseCmv, !((wsData.Item1 as Domain.IEditable).CanEdit)),
                            WeightSets = new Shared.Types.Lockable<IReadOnlyCollection<WeightSetDto>>(readOnlyResponse, !((wsData.Item1 as Domain.IEditable).CanEdit))
                        });
                });
        }
    }

    /// <summary>
    /// Works as an equality test behind a comparer interface: Compare returns 0 when every listed
    /// field is equal and -1 otherwise, never a positive value.
    /// </summary>
    public class WeightSetsComparer : IComparer<WeightSetDto>
    {
        public static int Compare(WeightSetDto x, WeightSetDto y)
        {
            // A null argument throws ArgumentNullException rather than counting as unequal.
            if (x == null)
            {
                throw new ArgumentNullException($"{nameof(x)}");
            }

            if (y == null)
            {
                throw new ArgumentNullException($"{nameof(y)}");
            }
            return
                (x.Type == y.Type
                && x.Class == y.Class
                && x.WeightSystem == y.WeightSystem
                && x.WeightSetNumber == y.WeightSetNumber
                && x.CertificateNumber == y.CertificateNumber
                && x.IssueDate == y.IssueDate
                && x.CalibrationLab == y.CalibrationLab
                && x.Description1 == y.Description1
                && x.Description2 == y.Description2) ? 0 : -1;
        }

        /// <summary>
        /// The explicit implementation lets the static test be passed wherever an
        /// IComparer&lt;WeightSetDto&gt; is expected.
        /// </summary>
        int IComparer<WeightSetDto>.Compare(WeightSetDto x, WeightSetDto y)
        {
            return Compare(x, y);
        }
    }
}
