using MediatR;

namespace PRIRONOR.Certificates.DDD.Core.Application.Base
{
    /// <summary> Marks a notification raised by the application layer. </summary>
    public interface IApplicationEvent : INotification
    {
    }
}
