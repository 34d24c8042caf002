/*
 * Contact fields copied between a certificate's customer and its stored specification.
 */
namespace PRIRONOR.Certificates.XrPv.XrPvModels.Contracts
{
    public interface IXrPvCustomer
    {
        string ContactPerson { get; set; }
        string ContactEmail { get; set; }
        string ContactPhone { get; set; }
    }
}
