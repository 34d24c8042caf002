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
    /// <summary>
    /// Lists every linearity point, or the single sensitivity point, as grid DTOs.
    /// </summary>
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
            var testModel = await _testsRepository.GetTestsModel(request.TestId.Stage, cancellationToken)
                .ConfigureAwait(false);

            IReadOnlyCollection<LinearityTestPointModel> linearityTestPointModelList;
            bool locked;
            // Any id that does not match the linearity test is treated as the sensitivity test
            // without comparing ids. The sensitivity test must therefore exist.
            if (testModel.Linearity != null && testModel.Linearity.TestId == request.TestId)
            {
                linearityTestPointModelList = testModel.Linearity.Points.Values;
                // One lock for the whole list, taken from whether the test is finished.
                locked = testModel.Linearity.IsFinished;
            }
            else
            {
                linearityTestPointModelList = new LinearityTestPointModel[] { testModel.Sensitivity.Point };
                locked = testModel.Sensitivity.IsFinished;
            }

            var list = new List<LinearityTestPointDto>();
            
            foreach (var testModelPoint in linearityTestPointModelList)
            {
                // Only the reading value uses a per-point lock, and only a point from Emv sets it.
                var testLoadLocked = testModelPoint.Source==TestSource.Import;
                var tareLocked =
                    testModelPoint.Source==TestSource.Import;
                var readingLocked =
                    testModelPoint.Source == TestSource.Import;
                var modelTestLoad = testModelPoint.TestLoad;
                // The mapper always receives a test load, even for points that have none yet.
                modelTestLoad ??= TestLoadModel.Empty;
                var pointDto = new LinearityTestPointDto
                {
                    Id = testModelPoint.PointId,
                    Tare = testModelPoint.Tare,
                    TestLoad = _mapper.Map<ITestLoad, TestLoadDto>(modelTestLoad),
                    Reading = testModelPoint.Reading == null
                        ? null
                        : new LinearityGridRowDataDto
                        {
                            Index = 0,
                            IsDeviated = testModelPoint.Reading.IsDeviated,
                            IsOutOfTolerance = testModelPoint.Reading.IsOutOfTolerance,
                            Value = new Lockable<decimal?>(testModelPoint.Reading.Value?.Value,
                                readingLocked
                            ),
                            State = testModelPoint.Reading.IsConfirmed ? TestRowState.Confirmed : TestRowState.Empty,
                            WeightInformation = testModelPoint.Reading.WeightInformation
                        },
                    State = testModelPoint.Reading?.IsConfirmed == true ? TestState.Finished : TestState.InProgress,
                    Locked = locked,
                    Source = testModelPoint.Source
                };
                // Order follows the enumeration of Points.Values.
                list.Add(pointDto);
                
            }

            return list;
        }
    }
}
