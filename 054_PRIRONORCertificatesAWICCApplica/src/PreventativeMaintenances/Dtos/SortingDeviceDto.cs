/*
 * Holds the reject device, reject bin and comments answers as strings.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos
{
    public class SortingDeviceDto
    {
        public string RejectDevice{get;set;}
        public string RejectBin{get;set;}
        public string Comments{get;set;}

    }
}
