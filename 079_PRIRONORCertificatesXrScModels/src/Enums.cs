namespace PRIRONOR.Certificates.XrSc.Models
{
    /// <summary>
    /// The yes no options
    /// </summary>
    public enum YesNoOptions
    {
        /// <summary>
        /// The yes
        /// </summary>
        Yes,

        /// <summary>
        /// The no
        /// </summary>
        No
    }

    /// <summary>
    /// pass fail options
    /// </summary>
    public enum PassFailOptions
    {
        /// <summary>
        /// The pass
        /// </summary>
        Pass,

        /// <summary>
        /// The fail
        /// </summary>
        Fail,

        /// <summary>
        /// The na
        /// </summary>
        Na,

        /// <summary>
        /// The na, under the name the screens use.
        /// </summary>
        NA = Na
    }

    /// <summary>
    /// satisfactory options
    /// </summary>
    public enum SatisfactoryOptions
    {
        /// <summary>
        /// The satisfactory
        /// </summary>
        Satisfactory,

        /// <summary>
        /// The unsatisfactory
        /// </summary>
        Unsatisfactory
    }

    /// <summary>
    /// The curtain condition options
    /// </summary>
    public enum CurtainConditionOptions
    {
        /// <summary>
        /// The satisfactory
        /// </summary>
        Satisfactory,

        /// <summary>
        /// The unsatisfactory
        /// </summary>
        Unsatisfactory,

        /// <summary>
        /// The na
        /// </summary>
        Na,

        /// <summary>
        /// The na, under the name the screens use.
        /// </summary>
        NA = Na
    }
}
