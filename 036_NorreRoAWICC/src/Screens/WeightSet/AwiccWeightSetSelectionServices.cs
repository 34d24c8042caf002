
namespace NorreRo.AWICC.Screens.WeightSet
{
}
