/*
 * Yes/no choice with No as zero and Yes as one.
 */
namespace NorreRo.Core.Common
{
    public enum YesNoOption
    {
        No = 0,
        Yes = 1,
    }
}
