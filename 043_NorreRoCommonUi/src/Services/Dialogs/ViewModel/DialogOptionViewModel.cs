/*
 * Read-only entry for one dialog choice: the value returned when it is picked, the label shown for
 * it and its longer description.
 */
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Services.Dialogs.ViewModel
{
    public class DialogOptionViewModel
    {
        public DialogOptionViewModel(object option, IChangeableString display, IChangeableString description)
        {
            Option = option;
            Display = display;
            Description = description;
        }

        public object Option { get; }
        public IChangeableString Display { get; }
        public IChangeableString Description { get; }
    }
}
