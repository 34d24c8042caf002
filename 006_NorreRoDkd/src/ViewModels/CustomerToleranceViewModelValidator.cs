namespace NorreRo.Dkd.ViewModels
{
    using NorreRo.Core.Common;

    /// <summary>
    /// Validator for the Customer Tolerance screen view model.
    /// </summary>
    public class CustomerToleranceViewModelValidator : MiraCalBaseValidator<CustomerToleranceViewModel>
    {
        #region Constructors and Destructors

        /// <summary>
        /// No rules are declared here; any validation comes from MiraCalBaseValidator.
        /// </summary>
        public CustomerToleranceViewModelValidator()
        {
        }

        #endregion
    }
}
