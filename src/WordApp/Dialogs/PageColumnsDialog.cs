using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using OfficeSuite.Localization;
using QuareFen.Wpf.Dialogs;
using quarefen.wordbe;

namespace WordApp.Dialogs
{
    /// <summary>
    /// The columns dialog over a PageColumnsViewModel (its DataContext): a preset (one, two,
    /// three, left, right) or a number of columns, the width and spacing of each column, equal
    /// widths, a line between the columns, a new column at the start, and the part of the
    /// document it applies to. OK closes with a true result; the caller applies the columns.
    /// </summary>
    public class PageColumnsDialog : DialogWindow
    {
        private static readonly SectionPropertiesPredefinedColumns[] Presets =
        {
            SectionPropertiesPredefinedColumns.One,
            SectionPropertiesPredefinedColumns.Two,
            SectionPropertiesPredefinedColumns.Three,
            SectionPropertiesPredefinedColumns.Left,
            SectionPropertiesPredefinedColumns.Right,
        };

        public PageColumnsDialog()
        {
            Title = LocalizersRegistry.Localize("PageColumnsDialogTitle");
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;

            var presets = new ListBox { ItemsSource = Presets, Margin = new Thickness(0, 0, 0, 8) };
            presets.ItemsPanel = new ItemsPanelTemplate(CreateHorizontalPanel());
            presets.SetBinding(Selector.SelectedItemProperty, new Binding("ColumnType") { Mode = BindingMode.TwoWay });

            var content = new StackPanel { Margin = new Thickness(12) };
            content.Children.Add(presets);
            content.Children.Add(Labelled("PageColumnsDialog_NumberOfColumns", BoundTextBox("NumColumns")));
            content.Children.Add(CreateColumnDetailsList());
            content.Children.Add(BoundCheckBox("PageColumnsDialog_EqualColumnWidth", "EqualColumnWidth", "EqualColumnWidthEnabled"));
            content.Children.Add(BoundCheckBox("PageColumnsDialog_LineBetween", "LineBetween", null));

            var applyTo = new ComboBox { DisplayMemberPath = "ItemTitle", MinWidth = 160 };
            applyTo.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("ApplyToItemList"));
            applyTo.SetBinding(Selector.SelectedItemProperty, new Binding("SelectedApplyToItem") { Mode = BindingMode.TwoWay });
            content.Children.Add(Labelled("PageColumnsDialog_ApplyTo", applyTo));
            content.Children.Add(BoundCheckBox("PageColumnsDialog_StartNewColumn", "StartNewColumn", null));
            content.Children.Add(CreateButtons());
            Content = content;
        }

        private static FrameworkElementFactory CreateHorizontalPanel()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            return panel;
        }

        /// <summary>
        /// One row per column: its number, its width and the spacing after it.
        /// </summary>
        private static ItemsControl CreateColumnDetailsList()
        {
            var number = new FrameworkElementFactory(typeof(TextBlock));
            number.SetBinding(TextBlock.TextProperty, new Binding("ColumnNum"));
            number.SetValue(FrameworkElement.WidthProperty, 30.0);

            var width = new FrameworkElementFactory(typeof(TextBox));
            width.SetBinding(TextBox.TextProperty, new Binding("ColumnWidth") { UpdateSourceTrigger = UpdateSourceTrigger.LostFocus });
            width.SetBinding(UIElement.IsEnabledProperty, new Binding("Enabled"));
            width.SetBinding(AutomationIdProperty, new Binding("WidthAutomationId"));
            width.SetValue(FrameworkElement.WidthProperty, 70.0);

            var space = new FrameworkElementFactory(typeof(TextBox));
            space.SetBinding(TextBox.TextProperty, new Binding("ColumnSpace") { UpdateSourceTrigger = UpdateSourceTrigger.LostFocus });
            space.SetBinding(UIElement.IsEnabledProperty, new Binding("Enabled"));
            space.SetBinding(UIElement.VisibilityProperty, new Binding("ColumnSpaceVisible"));
            space.SetBinding(AutomationIdProperty, new Binding("SpaceAutomationId"));
            space.SetValue(FrameworkElement.WidthProperty, 70.0);
            space.SetValue(FrameworkElement.MarginProperty, new Thickness(6, 0, 0, 0));

            var row = CreateHorizontalPanel();
            row.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 2, 0, 2));
            row.AppendChild(number);
            row.AppendChild(width);
            row.AppendChild(space);

            var list = new ItemsControl { ItemTemplate = new DataTemplate { VisualTree = row }, Margin = new Thickness(0, 6, 0, 6) };
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("ColumnDetails"));
            return list;
        }

        private static readonly DependencyProperty AutomationIdProperty = System.Windows.Automation.AutomationProperties.AutomationIdProperty;

        private static TextBox BoundTextBox(string path)
        {
            var textBox = new TextBox { MinWidth = 60 };
            textBox.SetBinding(TextBox.TextProperty, new Binding(path) { TargetNullValue = string.Empty, UpdateSourceTrigger = UpdateSourceTrigger.LostFocus });
            return textBox;
        }

        private static CheckBox BoundCheckBox(string labelKey, string path, string enabledPath)
        {
            var checkBox = new CheckBox { Content = LocalizersRegistry.Localize(labelKey), Margin = new Thickness(0, 4, 0, 0) };
            checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding(path) { Mode = BindingMode.TwoWay });
            if (enabledPath != null)
            {
                checkBox.SetBinding(UIElement.IsEnabledProperty, new Binding(enabledPath));
            }
            return checkBox;
        }

        private static UIElement Labelled(string labelKey, FrameworkElement control)
        {
            var row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 4, 0, 0) };
            row.Children.Add(new TextBlock { Text = LocalizersRegistry.Localize(labelKey), MinWidth = 140, VerticalAlignment = VerticalAlignment.Center });
            row.Children.Add(control);
            return row;
        }

        private UIElement CreateButtons()
        {
            var okButton = new Button { Content = LocalizersRegistry.Localize("GeneralDialog_OK"), IsDefault = true, MinWidth = 75, Margin = new Thickness(0, 0, 8, 0) };
            okButton.Click += (sender, args) =>
            {
                // The values typed into a text box reach the view model when it loses the focus.
                okButton.Focus();
                DialogResult = true;
            };
            var cancelButton = new Button { Content = LocalizersRegistry.Localize("GeneralDialog_Cancel"), IsCancel = true, MinWidth = 75 };

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) };
            buttons.Children.Add(okButton);
            buttons.Children.Add(cancelButton);
            return buttons;
        }
    }
}
