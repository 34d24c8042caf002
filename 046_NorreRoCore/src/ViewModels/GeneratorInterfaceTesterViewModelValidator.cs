namespace NorreRo.Core.ViewModels
{
    /// <summary>
    /// </summary>
    public class GeneratorInterfaceTesterViewModelValidator : BaseTitratorEquipmentViewModelValidator<GeneratorInterfaceTesterViewModel>
    {
    }
}
