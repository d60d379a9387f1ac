/*
 * Printer kinds for labels: continuous feed or page printer.
 */
namespace WordApp.Dialogs.Mailings.Labels.ViewModels;

public enum EPrinterType
{
    ContinuousFeedPrinter,
    PagePrinter,
}
