using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// One tab page of a screen: whether it shows, and the view model of its content.
    /// </summary>
    public class TabPageViewModel<T> : BindableBase
    {
        private bool isVisible;
        private T contentVM;

        public bool IsVisible
        {
            get => isVisible;
            set => SetValue(ref isVisible, value);
        }

        public T ContentVM
        {
            get => contentVM;
            set => SetValue(ref contentVM, value);
        }
    }
}
