/*
 * Adds no rules of its own for the tasks-completed screen view model.
 */
using NorreRo.Core.Common;

namespace NorreRo.PSCR.ViewModels.TasksCompleted
{
  public class TasksCompletedVMValidator : MiraCalBaseValidator<TasksCompletedVM>
  {
    public TasksCompletedVMValidator()
    {

    }
  }
}
