/*
 * Holds the WPF collection view of the setups grid and gives RefreshFilter its body, which
 * getCalculations calls after refilling EnvList.
 */
using System.ComponentModel;

namespace PellaRen.Common.ViewModels.EnvironmentSetupView
{
    public partial class EnvironmentSetupViewModel
    {
        private ICollectionView filteringContext;

        /// <summary>
        /// The setups grid's filtered view.
        /// </summary>
        public ICollectionView FilteringContext
        {
            get => filteringContext;
            set => SetValue(ref filteringContext, value);
        }

        /// <summary>
        /// Until a view is assigned, the call does nothing.
        /// </summary>
        partial void RefreshFilter() => FilteringContext?.Refresh();
    }
}
