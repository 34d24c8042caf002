using FluentValidation;
using NorreRo.Core.Common;
using System.Windows;

namespace NorreRo.SSTR.ViewModels.Solution
{
    public partial class SolutionItemVM
    {
    }

}
