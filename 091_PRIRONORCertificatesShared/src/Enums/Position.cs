namespace PRIRONOR.Certificates.Shared.Enums
{
    /// <summary>Position of the weighing instrument.</summary>
    public enum Position
    {
        /// <summary>Position not set.</summary>
        None = 0,
        /// <summary>The weighing instrument is positioned with its front to the front of a room.</summary>
        Front = 1,
        /// <summary>The weighing instrument is positioned with its front to the back of a room.</summary>
        Back = 2,
        /// <summary>The weighing instrument is positioned with its front to the left (if a person looks to the room from the entrance).</summary>
        Left = 3,
        /// <summary>The weighing instrument is positioned with its front to the right (if a person looks to the room from the entrance).</summary>
        Right = 4,
        /// <summary>The name EP's eccentricity setup of another version gives None.</summary>
        Unknown = None
    }
}
