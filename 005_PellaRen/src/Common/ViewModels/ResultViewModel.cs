using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The results screen: the overview of the recorded results and the graph.
    /// </summary>
    public partial class ResultViewModel : BindableBase
    {
        private GraphViewModel graphViewModel = new GraphViewModel();

        public GraphViewModel GraphViewModel
        {
            get => graphViewModel;
            set => SetValue(ref graphViewModel, value);
        }

        public void ReloadData()
        {
            // TODO(issue 7)
        }
    }
}
