namespace PRIRONOR.Certificates.EP.Models.Specification
{
    public enum PlatformShapeSpec
    {
     
        /// <summary>
        /// Zero is the default, so an unset shape reads as Custom.
        /// </summary>
        Custom = 0,
        
        /// <summary>
        /// A square or rectangular PLATFORM
        /// </summary>
        Rectangular,
        
        /// <summary>
        /// A long, narrow PLATFORM designed for wide, long, or oversized TEST LOADS
        /// </summary>
        Long,
        
        /// <summary>
        /// A circular (or ring-shaped) PLATFORM
        /// </summary>
        Round,
        
        /// <summary>
        /// This shape can be used if a PLATFORM is square, but TEST LOAD must be placed on the PLATFORM using a “diagonal” (point to point) measurement.
        /// </summary>
        Triangular
    }
}
