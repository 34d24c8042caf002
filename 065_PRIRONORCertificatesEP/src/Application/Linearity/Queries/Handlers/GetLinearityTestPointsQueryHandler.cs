/*
 * Returns every point of a linearity test, or the single point of a sensitivity test, as DTOs. It
 * loads the tests model for the stage in the request id and chooses the point source by matching
 * the linearity test id. Each point is mapped through the type mapper into a new list, in the
 * collection's enumeration order.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.EP.Domain.Linearity;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Queries.Handlers
{
    public class GetLinearityTestPointsQueryHandler : IRequestHandler<GetLinearityTestPointsQuery, IReadOnlyCollection<LinearityTestPointDto>>
    {
        private readonly ITestsRepository _testsRepository;
        private readonly ITypeMapper _mapper;

        public GetLinearityTestPointsQueryHandler(ITestsRepository testsRepository,
            ITypeMapper mapper)
        {
            _testsRepository = testsRepository ?? throw new ArgumentNullException(nameof(testsRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }
        public async Task<IReadOnlyCollection<LinearityTestPointDto>> Handle(GetLinearityTestPointsQuery request,
            CancellationToken cancellationToken)
        {
            var testModel = await _testsRepository.GetTestsModel(request.Id.Stage, cancellationToken)
                .ConfigureAwait(false);

            IEnumerable<LinearityTestPointModel> linearityTestPointModelList;
            // Any id that does not match the linearity test goes to the sensitivity branch, where
            // the sensitivity test id is not compared. The result is therefore the sensitivity
            // point whenever the linearity test is absent or has another id.
            if (testModel.Linearity != null && testModel.Linearity.TestId == request.Id)
            {
                linearityTestPointModelList = testModel.Linearity.Points.Values;
            }
            else
            {
                // The single point is wrapped in a one-element array so that both branches feed
                // the same mapping loop.
                linearityTestPointModelList = new LinearityTestPointModel[] { testModel.Sensitivity.Point };
            }

            var list = new List<LinearityTestPointDto>();
            
            foreach (var testModelPoint in linearityTestPointModelList)
            {
                var pointDto = _mapper.Map<LinearityTestPointModel, LinearityTestPointDto>(testModelPoint);
                list.Add(pointDto);
                
            }

            // The list is returned as a read-only collection; an empty linearity points collection
            // gives an empty list.
            return list;
        }
    }
}
