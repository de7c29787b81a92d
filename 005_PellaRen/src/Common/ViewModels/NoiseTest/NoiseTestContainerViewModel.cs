using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels.NoiseTest
{
    /// <summary>
    /// The noise (accuracy) test screen and its live preview.
    /// </summary>
    // TODO(issue 7): no other member is used yet.
    public partial class NoiseTestContainerViewModel : BindableBase
    {
        private VerifyViewModel verifyViewModel;

        public NoiseTestContainerViewModel(VerifyViewModel verifyViewModel)
        {
            VerifyViewModel = verifyViewModel;
        }

        public VerifyViewModel VerifyViewModel
        {
            get => verifyViewModel;
            set => SetValue(ref verifyViewModel, value);
        }
    }
}
