using System;
using MiraLor;
using quarefen.wordbe;
using QuareFen.Wpf;

namespace WordApp.DocProperties
{
    /// <summary>
    /// The orientation of the section's pages (0 portrait, 1 landscape). Choosing an orientation
    /// runs the change delegate, which swaps the page width and height where needed and stores
    /// the new orientation; choosing the orientation already set does nothing.
    /// </summary>
    public class PageOrientationPropertyViewModel : IntPropertyViewModel
    {
        private readonly SetIntValueDelegate _changeOrientation;

        public PageOrientationPropertyViewModel(string propertyName, IPropertyUpdateCollection notifyUpdate,
            SetIntValueDelegate changeOrientation, IntOptionalProperty valueGetter, Predicate<object> canSetValue)
            : base(propertyName, notifyUpdate, changeOrientation, valueGetter, canSetValue)
        {
            _changeOrientation = changeOrientation;
        }

        public override void Execute(object parameter)
        {
            int orientation = 0;
            if (_changeOrientation != null && ConvertUtils.ValueOf(parameter, ref orientation) && orientation != Value)
            {
                _changeOrientation(orientation);
            }
            DelegateAndRoutedCommandsManager.FirePreviewCommandExecute(this);
            Update();
        }
    }
}
