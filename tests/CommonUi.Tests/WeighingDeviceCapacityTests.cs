using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.CommonUi.ScreenElements.WeighingDeviceDetails;
using NorreRo.CommonUi.ScreenElements.WeighingDeviceDetails.ViewModel;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Commands;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace CommonUi.Tests
{
    /// <summary>
    /// The device details' ranges save the verification value the user edits.
    /// </summary>
    public class WeighingDeviceCapacityTests
    {
        private class Courier : IRequestCourier
        {
            public List<object> Sent { get; } = new List<object>();

            public Task Publish<TNotification>(TNotification notification, CancellationToken cancellationToken = default)
                where TNotification : INotification => Task.CompletedTask;

            public Task<Result<TResponse, IValidationState>> Send<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default)
                => throw new NotSupportedException();

            public Task<Result<TResponse, IValidationState>> Send<TResponse>(IRequest<Result<TResponse, IValidationState>> request, CancellationToken cancellationToken = default)
            {
                Sent.Add(request);
                return Task.FromResult(Result.Success<TResponse, IValidationState>(default));
            }
        }

        /// <summary>
        /// Two ranges as the details list them (shown 1 and 2, stored as ranges 1 and 2): a verification edited on each is
        /// saved for that range (the first range's save threw, the second's named range 1).
        /// </summary>
        [Fact]
        public async Task A_verification_edited_on_a_range_is_saved_for_that_range()
        {
            var courier = new Courier();
            var ranges = new[] { 1, 2 }.Select(no => new WeighingRangeDto
            {
                RangeId = new WeighingRangeId(no), Capacity = Numeric.Create(600m * no), DValue = Numeric.Create(0.1m * no), EValue = Numeric.Create(0.1m * no)
            });
            var capacities = ranges.Select((range, rangeNo) =>
                new WeighingDeviceCapacityViewModel(NullLogger.Instance, courier, new WeighingDeviceDetailsTranslations(), range, rangeNo)).ToList();

            foreach (var capacity in capacities)
            {
                capacity.Verification.Value = 1m;
                Assert.True(await capacity.Save(CancellationToken.None));
            }

            Assert.Equal(new[] { 1, 2 }, courier.Sent.Cast<SetWeighingRangeVerificationCommand>().Select(c => c.RangeVerification.RangeId.RangeNo));
        }
    }
}
