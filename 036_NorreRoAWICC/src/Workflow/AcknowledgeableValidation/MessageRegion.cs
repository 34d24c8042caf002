/*
 * The two message regions, Master and Wizard, with underlying values 0 and 1.
 */
namespace NorreRo.AWICC.Workflow.AcknowledgeableValidation
{
    internal enum MessageRegion
    {
        Master,
        Wizard
    }
}
