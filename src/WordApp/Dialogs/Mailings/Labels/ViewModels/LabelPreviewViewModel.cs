/*
 * Carries a label's name and its label and page sizes in inches for the preview.
 */
using System;
using System.Windows;

namespace WordApp.Dialogs.Mailings.Labels.ViewModels
{
    public class LabelPreviewViewModel
    {
        public string Type { get; set; }

        public Size LabelSizeIn { get; set; }

        public Size PageSizeIn { get; set; }
    }
}
