namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Recommended action for a part.
    /// </summary>
    public enum ServiceRecommendationRepairReplaceOptions
    {
        Repair,
        Replace,
        Na,
        // The service recommendation screen's unanswered choice.
        UnknownOption
    }
}
