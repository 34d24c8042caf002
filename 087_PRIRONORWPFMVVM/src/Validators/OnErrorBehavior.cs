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
        ValidateOwnAndHaltNotification = 2,

        /// <summary>
        /// Names of another version: a failed validator ends the chain (the first failure, and only
        /// it, is shown), or the chain goes on after an error is marked.
        /// </summary>
        StopOnFirstFailed = StopValidation,

        StopExecuting = StopValidation,

        SkipValidationChain = StopValidation,

        One = StopValidation,

        SetErrorIcon = ContinueValidation
    }
}
