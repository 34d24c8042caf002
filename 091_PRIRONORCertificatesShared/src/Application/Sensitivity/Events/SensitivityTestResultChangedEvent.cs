/*
 * Notification for a changed sensitivity test result, carrying the test id and the new result.
 * Both values are settable only at initialization and both take part in record equality.
 */
using MediatR;

using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Sensitivity.Events;

public record SensitivityTestResultChangedEvent : IApplicationEvent, INotification
{
    private readonly TestId _testId;
    private readonly TestResult _result;
    public TestId TestId { get => _testId; init => _testId = value; }
    public TestResult Result { get => _result; init => _result = value; }
}
