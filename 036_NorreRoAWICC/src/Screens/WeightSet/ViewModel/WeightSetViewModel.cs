using NorreRo.AWICC.Screens.Utils.ViewModel;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;

namespace NorreRo.AWICC.Screens.WeightSet.ViewModel
{
}
