/*
 * Holds the tracker configuration screen's two tabs and fills the coordinates tab from the active
 * session. The coordinates tab's content is created here, while the preview tab wraps the
 * VerifyViewModel passed in. ReloadData rebuilds the columns, adding any missing definition to the
 * session so later reloads reuse that same object.
 */
using System.Collections.Generic;
using System.Linq;
using CalvoMex.MVVM;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The tracker configuration screen: the tracker group coordinates tab and the live preview
    /// tab.
    /// </summary>
    public partial class TGVerifyContainerViewModel : BindableBase
    {
        private AppSettingsViewModel appSettingsViewModel;
        private TabPageViewModel<TrackerGroupVerifyViewModel> tgCoordinatesTab;
        private TabPageViewModel<VerifyViewModel> tgVerifyPreviewTab;

        public TGVerifyContainerViewModel(VerifyViewModel verifyViewModel, AppSettingsViewModel appSettingsViewModel)
        {
            AppSettingsViewModel = appSettingsViewModel;
            // The preview tab shares the caller's VerifyViewModel rather than owning a new one, so
            // it reflects the caller's capture state.
            TGCoordinatesTab = new TabPageViewModel<TrackerGroupVerifyViewModel> { ContentVM = new TrackerGroupVerifyViewModel() };
            TGVerifyPreviewTab = new TabPageViewModel<VerifyViewModel> { ContentVM = verifyViewModel };
        }

        public AppSettingsViewModel AppSettingsViewModel
        {
            get => appSettingsViewModel;
            set => SetValue(ref appSettingsViewModel, value);
        }

        public TabPageViewModel<TrackerGroupVerifyViewModel> TGCoordinatesTab
        {
            get => tgCoordinatesTab;
            set => SetValue(ref tgCoordinatesTab, value);
        }

        public TabPageViewModel<VerifyViewModel> TGVerifyPreviewTab
        {
            get => tgVerifyPreviewTab;
            set => SetValue(ref tgVerifyPreviewTab, value);
        }

        /// <summary>
        /// Rebuilds the columns from the active session: one per tracker group of each location,
        /// with the group's stored definition (made on first use, with a coordinate per tracker).
        /// The selected group stays selected.
        /// </summary>
        public void ReloadData()
        {
            var columns = TGCoordinatesTab.ContentVM.TGVerifyColumns;
            // The selection is kept by tracker group id, because Clear discards the old column
            // objects; with nothing selected the id is null and no column ends up selected.
            var selectedId = columns.FirstOrDefault(c => c.IsSelected)?.TrackerGroupDefinition.TrackerGroupDefinition.TrackerGroupId;
            columns.Clear();
            Session session = Models.App.ActiveSession;
            // Without an active session the columns stay empty.
            if (session == null)
                return;
            var trackerGroups = TrackerGroup.LoadAll();
            foreach (var location in session.LocDefinitions)
            {
                foreach (var id in location.TrackerGroupIds)
                {
                    // Only the first definition with a matching id is used.
                    var definition = session.TrackerGroupDefinitions.FirstOrDefault(d => d.TrackerGroupId == id);
                    if (definition == null)
                    {
                        definition = new TrackerGroupDefinition { TrackerGroupId = id };
                        // An id missing from the loaded groups gets a definition with no
                        // coordinates.
                        foreach (var trackerId in trackerGroups.FirstOrDefault(tg => tg.Id == id)?.ListOfTrackerID ?? new List<int>())
                            definition.DefinitionCoordinates.Add(new DefinitionCoordinate { TrackerId = trackerId });
                        // The definition is added to the session here but not saved.
                        session.TrackerGroupDefinitions.Add(definition);
                    }
                    // Each column wraps the session's own definition object, so edits write
                    // through to it. An id listed at two locations gives two columns sharing one
                    // definition, and both are selected if it was.
                    columns.Add(new TGVerifyColumnViewModel
                    {
                        LocationName = location.Name,
                        TrackerGroupDefinition = new TGDefinitionViewModel(definition),
                        IsSelected = id == selectedId
                    });
                }
            }
        }
    }
}
