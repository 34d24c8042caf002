namespace PRIRONOR.WPF.MVVM.Validators
{
    public enum OnErrorBehavior
    {
        /// <summary>
        /// 0 is the default value, so an unset behavior stops validation.
        /// </summary>
        StopValidation = 0,

        ContinueValidation = 1,

        /// <summary>
        /// Stops validation like StopValidation, and while the validator's errors stand the
        /// property shows no notifications, so its own errors are not repeated as notices.
        /// </summary>
        ValidateOwnAndHaltNotification = 2
    }
}
