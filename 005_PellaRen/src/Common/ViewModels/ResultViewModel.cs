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
        private ObservableCollection<MeasurementResult> results;

        /// <summary>
        /// Shows the saved results, and again each time a recording ends.
        /// </summary>
        public ResultViewModel()
        {
            ReloadData();
            // A recording's result started last, so it goes last.
            Messenger.Default.Register<MeasurementResult>(this, result => Results.Add(result));
        }

        public GraphViewModel GraphViewModel
        {
            get => graphViewModel;
            set => SetValue(ref graphViewModel, value);
        }

        /// <summary>
        /// The saved results, oldest first (the overview rows and the graph's list).
        /// </summary>
        public ObservableCollection<MeasurementResult> Results
        {
            get => results;
            set => SetValue(ref results, value);
        }

        public void ReloadData()
        {
            Results = new ObservableCollection<MeasurementResult>(MeasurementResult.LoadAll());
            GraphViewModel.Results = Results;
        }
    }
}
