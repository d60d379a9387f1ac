// Stand-in for the account service's application mode: part of the sign-in stand-in
// (MiraLor.MSConnect). A snapshot of the mode, passed with ModeChanged.
namespace QuareFen.AppMode
{
    /// <summary>
    /// The application mode at one moment.
    /// </summary>
    public sealed class ApplicationModeState
    {
        public ApplicationModeState(bool isPremium, bool isViewMode, bool isUserViewMode)
        {
            IsPremium = isPremium;
            IsViewMode = isViewMode;
            IsUserViewMode = isUserViewMode;
        }

        /// <summary>
        /// True when premium features are unlocked.
        /// </summary>
        public bool IsPremium { get; }

        /// <summary>
        /// True when documents may only be viewed, not saved.
        /// </summary>
        public bool IsViewMode { get; }

        /// <summary>
        /// True when the user chose to only view documents.
        /// </summary>
        public bool IsUserViewMode { get; }
    }
}
