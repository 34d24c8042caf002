/*
 * A MediatR notification whose only payload is the memo text.
 */
using MediatR;

namespace PRIRONOR.Certificates.EP.Application.Customer.Events {
    public class MemoChangedEvent: INotification {
        public string Memo { get; init; }
    }
}
