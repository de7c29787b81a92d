using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The procedures and the selected procedure's measurements (procedures tab of the measurement
    /// screen and the create procedure page).
    /// </summary>
    public partial class ProcedureSetupViewModel : BindableBase
    {
        private ProcedureViewModel selectedProcedure;
        private ProcedureViewModel.MeasurementItem selectedMeasurement;

        public ProcedureSetupViewModel()
        {
            AddProcedureCommand = new RelayCommand(AddProcedure);
            AddMeasurementCommand = new RelayCommand(AddMeasurement);
            ReloadData();
        }

        public ObservableCollection<ProcedureViewModel> Procedures { get; } = new ObservableCollection<ProcedureViewModel>();

        public ProcedureViewModel SelectedProcedure
        {
            get => selectedProcedure;
            set => SetValue(ref selectedProcedure, value);
        }

        public ProcedureViewModel.MeasurementItem SelectedMeasurement
        {
            get => selectedMeasurement;
            set => SetValue(ref selectedMeasurement, value);
        }

        public ICommand AddProcedureCommand { get; }

        public ICommand AddMeasurementCommand { get; }

        /// <summary>
        /// Shows the saved procedures again.
        /// </summary>
        public void ReloadData()
        {
            Procedures.Clear();
            foreach (var procedure in Procedure.LoadAll())
                Procedures.Add(new ProcedureViewModel(procedure, this));
            SelectedProcedure = Procedures.FirstOrDefault();
        }

        /// <summary>
        /// Adds and saves a procedure named "Procedure n", n the first number no procedure has.
        /// </summary>
        public void AddProcedure()
        {
            var procedure = new ProcedureViewModel(new Procedure { Name = FreeName("Procedure", Procedures.Select(p => p.Name)) }, this);
            procedure.Save();
            Procedures.Add(procedure);
            SelectedProcedure = procedure;
        }

        /// <summary>
        /// Adds a measurement "Measurement n" to the selected procedure and saves it.
        /// </summary>
        public void AddMeasurement()
        {
            if (SelectedProcedure == null)
                return;
            var measurement = new ProcedureViewModel.MeasurementItem { Name = FreeName("Measurement", SelectedProcedure.Measurements.Select(m => m.Name)) };
            SelectedProcedure.Measurements.Add(measurement);
            SelectedProcedure.Save();
            SelectedMeasurement = measurement;
        }

        private static string FreeName(string prefix, System.Collections.Generic.IEnumerable<string> taken)
            => Enumerable.Range(1, int.MaxValue).Select(n => prefix + " " + n).First(n => !taken.Contains(n));

        /// <summary>
        /// Renames the measurement called oldName in the selected procedure; an empty new name or
        /// one another of its measurements has is refused and the old name put back.
        /// </summary>
        public void RenameMeasurement_VM(string newName, string oldName)
        {
            var procedure = SelectedProcedure;
            // The grid has usually written the new name into the selected row already.
            var measurement = SelectedMeasurement ?? procedure?.Measurements.FirstOrDefault(m => m.Name == oldName);
            if (procedure == null || measurement == null)
                return;
            bool valid = !string.IsNullOrWhiteSpace(newName) && !procedure.Measurements.Any(m => m != measurement && m.Name == newName);
            measurement.Name = valid ? newName : oldName;
            procedure.Save();
        }

        /// <summary>
        /// Moves the selected measurement one place up or down in its procedure.
        /// </summary>
        public void MoveMeasurement_VM(ProcedureViewModel.MoveMeasurementDirection direction)
        {
            if (SelectedProcedure != null && SelectedMeasurement != null)
                SelectedProcedure.MoveMeasurement(SelectedMeasurement, direction);
        }
    }
}
