/*
 * Holds the support frame section answers and comments as strings, copied by matching names.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos
{
    public class SupportFrameDto
    {
        public string SupportFrameClean{get;set;}
        public string FixedFeet{get;set;}
        public string Casters{get;set;}
        public string Comments{get;set;}

    }
}
