/*
 * Contract for one selectable test-method entry. It carries a TestId, the test's type and source,
 * and optional load, tare and smallest net weight values. Selected and Visible are view-model
 * properties, and the type, source and group names are changeable strings. The factory builds an
 * entry from these values plus a Lockable selection flag, and takes it back through Release.
 */
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.EP.Screens.MethodSelection.ViewModel
{
    public interface ITestMethodViewModel
    {
        TestId TestId { get; }
        ViewModelProperty<bool> Selected { get; }
        decimal? Load { get; }
        decimal? Tare { get; }
        decimal? SmallestNetWeight { get; }
        IChangeableString TestTypeName { get; }
        IChangeableString TestSourceName { get; }
        TestType TestType { get; }
        TestSource TestSource { get; }
        ViewModelProperty<bool> Visible { get; }

        IChangeableString GroupName { get; }
    }

    public interface ITestMethodViewModelFactory
    {
        ITestMethodViewModel Create(TestSource source, decimal? load, decimal? tare, decimal? smallestNetWeight, TestType testType, Lockable<bool> selected, TestId testId);
        void Release(ITestMethodViewModel viewModel);
    }
}
