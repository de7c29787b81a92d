using System.Linq;
using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The cloud tracker pages (hardware setup tab and advanced settings): the cloud setup tab and
    /// its camera preview.
    /// </summary>
    public partial class CloudTrackerContainerViewModel : BindableBase
    {
        private TabPageViewModel<CloudTrackerSetupViewModel> cloudTab;

        public CloudTrackerContainerViewModel()
        {
            CreateCloudCommand = new RelayCommand(CreateCloud);
            DeleteCloudCommand = new RelayCommand(DeleteCloud);
        }

        // Made by the first ReloadData; the views read it as CloudTab?.ContentVM.
        public TabPageViewModel<CloudTrackerSetupViewModel> CloudTab
        {
            get => cloudTab;
            set => SetValue(ref cloudTab, value);
        }

        /// <summary>
        /// Reads the saved trackers and cloud tracker groups again into the cloud tab (made on first use),
        /// keeping the selected group selected.
        /// </summary>
        public void ReloadData()
        {
            CloudTab ??= new TabPageViewModel<CloudTrackerSetupViewModel> { ContentVM = new CloudTrackerSetupViewModel() };
            var setup = CloudTab.ContentVM;
            var selectedId = setup.SelectedTrackerGroup?.TrackerGroup.Id;
            setup.Trackers.Clear();
            foreach (var tracker in TrackerViewModel.LoadAll().OrderBy(t => t.Id))
                setup.Trackers.Add(tracker);
            setup.TrackerGroups.Clear();
            foreach (var tg in TrackerGroup.LoadAll().Where(tg => tg.Type == TrackerGroupType.Cloud))
                setup.TrackerGroups.Add(new TrackerGroupViewModel { TrackerGroup = tg });
            setup.SelectedTrackerGroup = setup.TrackerGroups.FirstOrDefault(tg => tg.TrackerGroup.Id == selectedId);
        }

        /// <summary>
        /// Saves a new tracker group of type Cloud and selects it.
        /// </summary>
        public ICommand CreateCloudCommand { get; }

        /// <summary>
        /// Deletes the selected cloud group's file.
        /// </summary>
        public ICommand DeleteCloudCommand { get; }

        private void CreateCloud()
        {
            var group = new TrackerGroup { Type = TrackerGroupType.Cloud };
            group.Save();
            ReloadData();
            CloudTab.ContentVM.SelectedTrackerGroup = CloudTab.ContentVM.TrackerGroups.First(tg => tg.TrackerGroup.Id == group.Id);
        }

        private void DeleteCloud()
        {
            CloudTab?.ContentVM.SelectedTrackerGroup?.TrackerGroup.Delete();
            ReloadData();
        }

        public void StopCapturing()
        {
            capture.Stop();
            CameraPairPreview = null;
        }
    }
}
