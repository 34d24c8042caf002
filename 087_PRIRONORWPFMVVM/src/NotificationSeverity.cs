namespace PRIRONOR.WPF.MVVM
{
    public enum NotificationSeverity : int
    {
        Info = 1,
        Warning = 2,
        Error = 3,

        /// <summary>
        /// The name another version gives Info.
        /// </summary>
        Information = Info,
    }
}
