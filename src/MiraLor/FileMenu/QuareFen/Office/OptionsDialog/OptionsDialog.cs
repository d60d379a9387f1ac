using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MiraLor;
using MiraLor.Controls.FileMenuWindow.Settings.ViewModels;
using OfficeSuite.Localization;

namespace QuareFen.Office.OptionsDialog
{
    /// <summary>
    /// The application's settings in a dialog of their own, for the menu bar: the same entries as
    /// the file menu's settings page.
    /// </summary>
    public class OptionsDialog : Window
    {
        private static readonly Uri SettingsTemplates = new Uri("/OfficeSuite;component/FileMenu/Controls/FileMenuWindow/Settings/Views/SettingsTemplates.xaml", UriKind.Relative);

        public OptionsDialog(FileMenuSettingsViewModel settings)
        {
            Title = LocalizersRegistry.Localize("OptionsDialog_Title") ?? string.Empty;
            Width = 420;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (Application.Current?.MainWindow != null && Application.Current.MainWindow != this && Application.Current.MainWindow.IsVisible)
            {
                Owner = Application.Current.MainWindow;
            }

            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = SettingsTemplates });
            DataContext = settings;

            var panel = new DockPanel { Margin = new Thickness(16) };
            var close = new Button
            {
                Content = LocalizersRegistry.Localize("GeneralDialog_Close"),
                IsCancel = true,
                IsDefault = true,
                MinWidth = 80,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(0, 16, 0, 0),
            };
            DockPanel.SetDock(close, Dock.Bottom);
            panel.Children.Add(close);

            var options = new ItemsControl();
            options.SetBinding(ItemsControl.ItemsSourceProperty, nameof(FileMenuSettingsViewModel.Options));
            panel.Children.Add(options);

            Content = panel;
        }

        /// <summary>
        /// Shows the application's settings in the dialog.
        /// </summary>
        public static ICommand ShowCommand { get; } = new DelegateCommand(arg => ShowOptions(), arg => MSApplication.Current is OfficeDocumentApplication);

        private static void ShowOptions()
        {
            FileMenuSettingsViewModel settings = (MSApplication.Current as OfficeDocumentApplication)?.GetFileMenuSettings(false, false);
            if (settings != null)
            {
                new OptionsDialog(settings).ShowDialog();
            }
        }
    }
}
