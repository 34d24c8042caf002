namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Surface of the approach to the scale.
    /// </summary>
    public enum ApproachMaterials
    {
        Concrete,
        Asphalt,
        Aggregate,
        // The device details screen's choices.
        Dirt
    }
}
