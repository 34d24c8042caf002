using NorreRo.AWICC.Screens.Utils.ViewModel;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel;
using NorreRo.Engine.Configuration.Init;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.Shared.Screens;

namespace NorreRo.AWICC.Screens.WeightSet.ViewModel
{
}
