using System.Linq;
using CalvoMex.MVVM;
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

        public void StopCapturing()
        {
            CameraPairPreview = null;
        }
    }
}
