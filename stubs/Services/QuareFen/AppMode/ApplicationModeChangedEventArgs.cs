// Stand-in for the account service's application mode: part of the sign-in stand-in
// (MiraLor.MSConnect). Carries the mode before and after a change.
using System;

namespace QuareFen.AppMode
{
    public class ApplicationModeChangedEventArgs : EventArgs
    {
        public ApplicationModeChangedEventArgs(ApplicationModeState oldMode, ApplicationModeState newMode)
        {
            OldMode = oldMode;
            NewMode = newMode;
        }

        public ApplicationModeState OldMode { get; }

        public ApplicationModeState NewMode { get; }
    }
}
