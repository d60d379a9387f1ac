/*
 * Label document layouts: a full page of the same design, a full page of different designs, or a
 * single label.
 */
namespace WordApp.Dialogs.Mailings.Labels.ViewModels;

public enum ELabelDocumentType
{
    FullPageSameDesign,
    FullPageDifferentDesign,
    SingleLabel,
}
