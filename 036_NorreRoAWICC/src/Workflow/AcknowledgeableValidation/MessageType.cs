/*
 * Dialog is the only member, so it is 0 and also the enum's default value.
 */
namespace NorreRo.AWICC.Workflow.AcknowledgeableValidation
{
    internal enum MessageType
    {
        Dialog
    }
}
