/*
 * Common identity of a test setup: its Guid id, its test type and its source.
 */
using System;
using PRIRONOR.Certificates.Shared.Enums;
namespace PRIRONOR.Certificates.EP.Domain.Setup
{
    public interface ITestSetupInfo
    {
        Guid Id { get; }

        TestType Type { get; }

        TestSource Source { get; }
    }
}
