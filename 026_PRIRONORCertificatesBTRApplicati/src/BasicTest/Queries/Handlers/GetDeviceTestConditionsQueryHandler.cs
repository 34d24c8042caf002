/*
 * Answers a device test-conditions query by loading the device test from the repository and
 * turning its five condition flags into Lockable values, plus the ITR setting itself. Each flag is
 * paired with a lock condition built from the test's finished state, the other flags and whether
 * the AsFound or AsLeft stage reports AnyConfirmed. A repository failure passes through Map
 * unchanged as the IValidationState.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries.Handlers
{
    public class
        GetDeviceTestConditionsQueryHandler : IRequestHandler<GetDeviceTestConditionsQuery,
            Result<TestConditionsDto, IValidationState>>
    {
        /// <summary>
        /// Both dependencies are required, so a null for either throws at construction instead of
        /// at the first query.
        /// </summary>
        public GetDeviceTestConditionsQueryHandler(IDeviceTestsRepository testRepository, IBtrProjectSettings settings)
        {
            _testsRepository = testRepository ?? throw new ArgumentNullException(nameof(testRepository));
            _settings        = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public async Task<Result<TestConditionsDto, IValidationState>> Handle(GetDeviceTestConditionsQuery request,
            CancellationToken cancellationToken)
        {
            // A null request throws instead of returning a failed Result, so only repository
            // failures reach the caller as an IValidationState.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The second Lockable.Create argument is the lock condition: SkipAsFound locks when
            // the test is finished, the device is malfunctioning, SkipAsLeft is set or AsFound
            // reports AnyConfirmed; SkipAsLeft mirrors this with SkipAsFound and AsLeft;
            // MalfunctioningDevice locks on finished, SkipAsFound or a confirmed AsFound;
            // AdjustmentsMade only on finished; UsePercentError on finished or ITR disabled.
            // Example: on an unfinished test with only SkipAsLeft set, SkipAsFound is locked while
            // SkipAsLeft stays open. A missing stage counts as unconfirmed, because ?. yields null
            // and null == true is false.
            return (await _testsRepository.GetDeviceTest(request.DeviceId, cancellationToken)
                                          .ConfigureAwait(false)).Map(test =>
                                                                          new TestConditionsDto(
                                                                              Lockable.Create(test.TestConditions.SkipAsFound,
                                                                                  test.IsFinished ||
                                                                                  test.TestConditions.MalfunctioningDevice ||
                                                                                  test.TestConditions.SkipAsLeft ||
                                                                                  test.AsFound?.AnyConfirmed == true),
                                                                              Lockable.Create(test.TestConditions.SkipAsLeft,
                                                                                  test.IsFinished ||
                                                                                  test.TestConditions.MalfunctioningDevice ||
                                                                                  test.TestConditions.SkipAsFound ||
                                                                                  test.AsLeft?.AnyConfirmed == true),
                                                                              Lockable.Create(
                                                                                  test.TestConditions.MalfunctioningDevice,
                                                                                  test.IsFinished ||
                                                                                  test.TestConditions.SkipAsFound ||
                                                                                  test.AsFound?.AnyConfirmed == true),
                                                                              Lockable.Create(
                                                                                  test.TestConditions.AdjustmentsMade,
                                                                                  test.IsFinished),
                                                                              Lockable.Create(
                                                                                  test.TestConditions.UsePercentError,
                                                                                  test.IsFinished ||
                                                                                  !_settings.ItrFunctionalityEnabled),
                                                                              _settings
                                                                                 .ItrFunctionalityEnabled));
        }

        private readonly IDeviceTestsRepository _testsRepository;
        private readonly IBtrProjectSettings    _settings;
    }
}
