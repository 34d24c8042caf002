namespace NorreRo.Acc.ViewModels.Tests
{
    /// <summary>
    /// The rules every error of indication test shares (the readings' rules are their own
    /// validators'); each kind of test adds its own.
    /// </summary>
    public class ErrorOfIndicationTestViewModelBaseValidator<T> : AccTestValidator<T>
        where T : ErrorOfIndicationTestViewModel
    {
    }
}
