using System;
using System.Linq;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Candidates;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Specifications;
using Xunit;

namespace Tcc.Tests
{
    public class SystemSpecificationTests
    {
        private static DeviceId Id(int value) => DeviceId.Create(value).Value;

        [Fact]
        public void A_system_past_its_burette_drive_limit_or_without_devices_fails()
        {
            var spec = new SystemSpecifications();

            var one = spec.IsSatisfiedBy(new CreateSystemCandidate(new[] { Id(1) }, Array.Empty<DeviceId>()));
            var tooMany = spec.IsSatisfiedBy(new CreateSystemCandidate(new[] { Id(1), Id(2) }, Array.Empty<DeviceId>()));
            var none = spec.IsSatisfiedBy(new CreateSystemCandidate(Array.Empty<DeviceId>(), Array.Empty<DeviceId>()));

            Assert.True(one.IsSuccess);
            Assert.Contains(DeviceErrors.BuretteDriveLimitCode, tooMany.Error.ToErrors().Select(e => e.ErrorCode));
            Assert.Contains(DeviceErrors.AtLeastOneDeviceIsRequiredCode, none.Error.ToErrors().Select(e => e.ErrorCode));
        }
    }
}
