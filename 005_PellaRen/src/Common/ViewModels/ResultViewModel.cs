using System.Collections.ObjectModel;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Messaging;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The results screen: the overview of the recorded results and the graph.
    /// </summary>
    public partial class ResultViewModel : BindableBase
    {
        private GraphViewModel graphViewModel = new GraphViewModel();

        /// <summary>
        /// Shows the saved results, and again each time a recording ends.
        /// </summary>
        public ResultViewModel()
        {
            ReloadData();
            Messenger.Default.Register<MeasurementResult>(this, _ => ReloadData());
        }

        public GraphViewModel GraphViewModel
        {
            get => graphViewModel;
            set => SetValue(ref graphViewModel, value);
        }

        /// <summary>
        /// The saved results, oldest first (the overview rows and the graph's list).
        /// </summary>
        public ObservableCollection<MeasurementResult> Results { get; } = new ObservableCollection<MeasurementResult>();

        public void ReloadData()
        {
            Results.Clear();
            foreach (var result in MeasurementResult.LoadAll())
                Results.Add(result);
            GraphViewModel.Results = Results;
        }
    }
}
