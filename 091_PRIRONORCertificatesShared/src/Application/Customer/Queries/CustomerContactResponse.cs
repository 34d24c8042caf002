/*
 * Carries a customer's contact details as a query result, with name, email, phone and order number
 * each wrapped in Lockable<string>; it is the success value of GetCustomerContactQuery.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Customer.Queries
{
    #region Using Directives

    #endregion

    public record CustomerContactResponse
    {
        #region Properties

        public Lockable<string> Name { get; init; }

        public Lockable<string> Email { get; init; }

        public Lockable<string> Phone { get; init; }

        public Lockable<string> OrderNo { get; init; }

        #endregion
    }
}
