namespace PRIRONOR.WPF.MVVM.Validators
{
    public enum OnErrorBehavior
    {
        /// <summary>
        /// 0 is the default value, so an unset behavior stops validation.
        /// </summary>
        StopValidation = 0,

        ContinueValidation = 1
    }
}
