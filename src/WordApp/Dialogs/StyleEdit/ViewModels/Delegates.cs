/*
 * Parameterless callbacks for a changed list type and for a newly defined list.
 */
namespace WordApp.Dialogs.StyleEdit.ViewModels;

public delegate void OnListTypeChanged();

public delegate void OnNewListDefined();
