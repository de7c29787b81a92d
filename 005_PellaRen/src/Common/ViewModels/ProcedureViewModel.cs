using System.Collections.ObjectModel;
using System.Linq;
using CalvoMex.MVVM;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// A measuring procedure and its measurements, in order.
    /// </summary>
    public partial class ProcedureViewModel : BindableBase
    {
        private readonly ProcedureSetupViewModel owner;

        /// <summary>
        /// Where a measurement moves in its procedure's order (the move buttons' Tag).
        /// </summary>
        public enum MoveMeasurementDirection
        {
            Up,
            Down
        }

        /// <summary>
        /// A measurement of the procedure (a row of the measurements grid).
        /// </summary>
        public class MeasurementItem : BindableBase
        {
            private string name;

            public string Name
            {
                get => name;
                set => SetValue(ref name, value);
            }
        }

        public ProcedureViewModel(Procedure procedure, ProcedureSetupViewModel owner)
        {
            Procedure = procedure;
            this.owner = owner;
            foreach (var name in procedure.Measurements)
                Measurements.Add(new MeasurementItem { Name = name });
        }

        public Procedure Procedure { get; }

        public ObservableCollection<MeasurementItem> Measurements { get; } = new ObservableCollection<MeasurementItem>();

        /// <summary>
        /// An empty name or one another procedure has is refused: the name stays as it was.
        /// </summary>
        public string Name
        {
            get => Procedure.Name;
            set
            {
                if (!string.IsNullOrWhiteSpace(value) && !owner.Procedures.Any(p => p != this && p.Name == value))
                {
                    Procedure.Name = value;
                    Save();
                }
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Moves the measurement one place; at either end it stays.
        /// </summary>
        public void MoveMeasurement(MeasurementItem measurement, MoveMeasurementDirection direction)
        {
            int index = Measurements.IndexOf(measurement);
            int newIndex = direction == MoveMeasurementDirection.Up ? index - 1 : index + 1;
            if (index < 0 || newIndex < 0 || newIndex >= Measurements.Count)
                return;
            Measurements.Move(index, newIndex);
            Save();
        }

        /// <summary>
        /// Stores the procedure with its measurements in their order.
        /// </summary>
        public void Save()
        {
            Procedure.Measurements = Measurements.Select(m => m.Name).ToList();
            Procedure.Save();
        }
    }
}
