/*
 * An Image whose MessageType dependency property, Error by default, forces a layout pass when it
 * changes. MessageTypeString gives the enum name, such as "Error", for bindings; it is computed on
 * each read and raises no change notification.
 */
using System.Windows;
using System.Windows.Controls;
using NorreRo.Core.Models;

namespace NorreRo.Core.Common
{
    public class MessageImage : Image
    {
        public static readonly DependencyProperty MessageTypeProperty = DependencyProperty.Register(
            "MessageType", typeof(MessageType), typeof(MessageImage), new PropertyMetadata(MessageType.Error, OnMessageTypeChanged));

        private static void OnMessageTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var messageImage = d as MessageImage;
            messageImage?.UpdateLayout();
        }

        public MessageType MessageType
        {
            get => (MessageType) GetValue(MessageTypeProperty);
            set => SetValue(MessageTypeProperty, value);
        }

        public string MessageTypeString => MessageType.ToString();
    }
}
