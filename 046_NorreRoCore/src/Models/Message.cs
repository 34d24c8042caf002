using System;

namespace NorreRo.Core.Models
{
    /// <summary>
    /// A message shown in a screen's message panel: its translation key, its severity and whether
    /// custom code or FluentValidation raised it. Two messages are equal when all three match.
    /// </summary>
    [Serializable]
    public class Message : ICloneable
    {
        private Message(MessageType type, string key, ValidationType validationType)
        {
            Type = type;
            Key = key;
            ValidationType = validationType;
        }

        public MessageType Type { get; }

        public string Key { get; }

        public ValidationType ValidationType { get; }

        public static Message CreateCustomMessage(MessageType type, string key)
        {
            return new Message(type, key, ValidationType.Custom);
        }

        public static Message CreateValidationMessage(MessageType type, string key)
        {
            return new Message(type, key, ValidationType.FluentValidation);
        }

        public object Clone()
        {
            return new Message(Type, Key, ValidationType);
        }

        public override bool Equals(object obj)
        {
            return obj is Message other && other.Type == Type && other.Key == Key && other.ValidationType == ValidationType;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Type, Key, ValidationType);
        }
    }
}
