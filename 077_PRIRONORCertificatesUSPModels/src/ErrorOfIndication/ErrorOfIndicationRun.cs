/*
 * Holds the single ErrorOfIndicationTest; it starts null, and ResetTests nulls it again.
 */
namespace PRIRONOR.Certificates.USP.Models.ErrorOfIndication
{
    public class ErrorOfIndicationRun
    {
        public ErrorOfIndicationRun()
        {
        }

        public ErrorOfIndicationTest ErrorOfIndicationTest { get; set; }
    }
}
