/*
 * Load receptor side flags use distinct bits, so sides combine, e.g. Left|Top = 3.
 */
using System;

namespace PRIRONOR.Certificates.ACC.Models
{
    [Flags]
    public enum LoadReceptorLocation
    {
        Left = 0x0001,
        Top = 0x0002,
        Right = 0x0004,
        Bottom = 0x0008
    }
}
