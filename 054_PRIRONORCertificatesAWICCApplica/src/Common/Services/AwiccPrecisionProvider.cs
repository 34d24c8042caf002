namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Services
{
    using Shared.Domain.General;

    /// <summary>
    ///     AWICC precision provider impl.
    /// </summary>
    internal sealed class AwiccPrecisionProvider : IPrecisionProvider
    {
        #region IPrecisionProvider Members

        /// <inheritdoc />
        public int WeightMaxPrecision => 12;

        #endregion
    }

}
