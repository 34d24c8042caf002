namespace NorreRo.SSTR.LookupFiles
{
    //do not change values
    public enum SettingType
    {
        /// <summary>
        /// Numeric values are persisted; keep them fixed.
        /// </summary>
        General = 0,
        Screen = 1,
    }
}
