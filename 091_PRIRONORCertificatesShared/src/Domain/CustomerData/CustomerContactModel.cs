/*
 * An immutable contact record whose constructor requires each of name, email and phone and caps
 * them at 25, 50 and 30 characters before storing them.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.Shared.Domain.CustomerData
{
    public class CustomerContactModel
    {
        public CustomerContactModel(string name,string email,string phone)
        {
            Name = name.RequireArgument()
                .NotLongerThan(25);
            Email = email.RequireArgument()
                .NotLongerThan(50);
            Phone = phone.RequireArgument()
                .NotLongerThan(30);
        }

        public string Name { get; }

        /// <summary>
        /// Email must be be at most 50 characters.
        /// </summary>
        public string Email { get;  }

        public string Phone { get; }
    }
}
