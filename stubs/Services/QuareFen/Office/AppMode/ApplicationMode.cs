// Stand-in for the account service's application mode: part of the sign-in stand-in
// (MiraLor.MSConnect). Nobody is signed in and nothing is purchased, so the mode is the free
// mode: not premium, documents may be edited and saved. It turns premium only when a test
// records the premium purchase in quarefen.office.iap.InAppPurchases.
using System;
using System.ComponentModel;
using quarefen.office.iap;
using QuareFen.AppMode;

namespace QuareFen.Office.AppMode
{
    public class ApplicationMode : IApplicationMode
    {
        private ApplicationModeState _state;

        public ApplicationMode()
        {
            _state = CurrentState();
            InAppPurchases.PurchasesChanged += (s, e) => Refresh();
        }

        public bool IsPremium => _state.IsPremium;

        public bool IsViewMode => _state.IsViewMode;

        public bool IsUserViewMode => _state.IsUserViewMode;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<ApplicationModeChangedEventArgs> ModeChanged;

        /// <summary>
        /// Reads the mode again from the purchases and announces what changed.
        /// </summary>
        private void Refresh()
        {
            var oldState = _state;
            var newState = CurrentState();
            _state = newState;

            if (oldState.IsPremium != newState.IsPremium)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsPremium)));
            }

            if (oldState.IsViewMode != newState.IsViewMode)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsViewMode)));
            }

            if (oldState.IsPremium != newState.IsPremium || oldState.IsViewMode != newState.IsViewMode)
            {
                ModeChanged?.Invoke(this, new ApplicationModeChangedEventArgs(oldState, newState));
            }
        }

        private static ApplicationModeState CurrentState()
        {
            return new ApplicationModeState(InAppPurchases.HasPremium, false, false);
        }
    }
}
