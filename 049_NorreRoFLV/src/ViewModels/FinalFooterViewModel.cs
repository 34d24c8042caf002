namespace NorreRo.FLV.ViewModels {
    using NorreRo.Core.ViewModels;
    
    /// <summary>
    /// ViewModel for the FLV final footer.
    /// </summary>
    public class FinalFooterViewModel : NorreRo.Core.ViewModels.FinalFooterViewModel {
        #region Initialization
        /// <summary>
        /// Initializes a new instance of the <see cref="FinalFooterViewModel"/> class.
        /// </summary>
        public FinalFooterViewModel(MiraCalBaseViewModel viewModel) : base(viewModel) {
        
        } 
        #endregion
    }
}
