using PRIRONOR.Certificates.DDD.Core.Application.Base;

namespace PRIRONOR.Certificates.Shared.Application.Customer.Events
{
    /// <summary>
    /// Published when the customer contact is set; mapped from the contact model by name.
    /// </summary>
    public record CustomerContactSetEvent : IApplicationEvent
    {
        public string Name { get; init; }
        public string Email { get; init; }
        public string Phone { get; init; }
    }
}
