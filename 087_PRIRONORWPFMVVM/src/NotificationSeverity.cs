namespace PRIRONOR.WPF.MVVM
{
    public enum NotificationSeverity : int
    {
        Info = 1,
        Warning = 2,
        Error = 3,
    }
}
