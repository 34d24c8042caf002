/*
 * Contract for creating child screen view models: a system definition from a customer, solution
 * and TOC items per material, and readings by ordinal.
 */
using NorreRo.SSTR.ViewModels.Customer;
using NorreRo.SSTR.ViewModels.Solution;

namespace NorreRo.SSTR.ViewModels.Factories
{
    public interface ISSTRScreenChildFactory
    {
        SSTRBaseVM CreateSystemDefinition(CustomerVM customerVm);
        SSTRBaseVM CreateSolutionItem(SolutionVM solutionVm, string material);
        SSTRBaseVM CreateTocItem(SSTRBaseVM tocVm, string material);
        SSTRBaseVM CreateTocItemReading(SSTRBaseVM tocItemVm, int ordinal);
    }
}
