using ISFS.WPF.Core;

namespace NorreRo.FLV.ViewModels
{
    public partial class FooterViewModel
    {
        /// <summary> Next on an FLV screen: the screen moves on when its own rule allows it. </summary>
        public DelegateCommand FLVNextCommand => _nextCommand ?? (_nextCommand = new DelegateCommand(ViewModel.MoveNext, ViewModel.CanMoveNext));
    }
}
