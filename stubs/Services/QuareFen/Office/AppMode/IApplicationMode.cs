// Stand-in for the account service's application mode: part of the sign-in stand-in
// (MiraLor.MSConnect). The mode follows the purchases stand-in, so it is never premium unless a
// test records a purchase.
using System;
using System.ComponentModel;
using QuareFen.AppMode;

namespace QuareFen.Office.AppMode
{
    /// <summary>
    /// The current application mode: premium or not, and whether documents may only be viewed.
    /// PropertyChanged names the property that changed; ModeChanged carries the whole mode.
    /// </summary>
    public interface IApplicationMode : INotifyPropertyChanged
    {
        bool IsPremium { get; }

        bool IsViewMode { get; }

        bool IsUserViewMode { get; }

        event EventHandler<ApplicationModeChangedEventArgs> ModeChanged;
    }
}
