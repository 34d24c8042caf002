/*
 * Immutable customer contact whose name, email and phone are each checked in the constructor
 * against a maximum length of 25, 50 and 30 characters respectively.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.AWICC.Domain.CustomerData
{
    public class CustomerContactModel
    {
        public CustomerContactModel(string name, string email, string phone)
        {
            Name = name.RequireArgument(nameof(name)).NotLongerThan(25);
            Email = email.RequireArgument(nameof(email)).NotLongerThan(50);
            Phone = phone.RequireArgument(nameof(phone)).NotLongerThan(30);
        }

        public string Name { get; }
        public string Email { get; }
        public string Phone { get; }
    }
}
