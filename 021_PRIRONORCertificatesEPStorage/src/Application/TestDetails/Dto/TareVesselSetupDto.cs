/*
 * Identifies a tare vessel by a string id and gives it a free-text description.
 */
namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto
{
    public class TareVesselSetupDto
    {
        public string Id { get; init; }
        public string Description { get; init; }
    }
}
