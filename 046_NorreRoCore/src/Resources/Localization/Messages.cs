namespace NorreRo.Core.Resources.Localization
{
    /// <summary>
    /// Validation message formats. Each is formatted with the translation key that the rule names,
    /// so the message is that key and the screen shows its translation (as the "{0}" messages of
    /// the other validators do).
    /// </summary>
    public static class Messages
    {
        public static string error_weight_must_have_unique_equipment_number => "{0}";

        public static string error_thermometer_must_have_unique_equipment_number => "{0}";
    }
}
