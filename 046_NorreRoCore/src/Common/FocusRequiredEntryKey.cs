using System;
using System.Windows;

namespace NorreRo.Core.Common
{
    /// <summary>
    /// 필수 입력 팝업창에서 사용하는 엔트리 종류/키
    /// </summary>
    public record FocusRequiredEntryKey
    {
        /// <summary>
        /// Keys are equal only when they wrap the same element instance.
        /// </summary>
        public UIElement Item { get; }

        public FocusRequiredEntryKey(UIElement item)
        {
            // A null element is rejected, so every key wraps an element.
            Item = item ?? throw new ArgumentNullException(nameof(item));
        }
    }
}
