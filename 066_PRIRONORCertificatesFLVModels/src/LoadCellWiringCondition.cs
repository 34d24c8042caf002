/*
 * Load-cell wiring state, from Good (0) through Frayed and Corroded to Cut (3).
 */
namespace PRIRONOR.Certificates.FLV.Models
{
  
    public enum LoadCellWiringCondition
    {
        Good = 0,
        Frayed,
        Corroded,
        Cut
    }
}
