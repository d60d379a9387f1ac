/*
 * Shared base for the define-new-list dialog view models. It stores the numbering definition being
 * edited, the document and editor objects, and a factory for preview drawers, which derived
 * classes call each time they redraw.
 */
using System;
using Prism.Mvvm;
using quarefen.wordbe;

namespace WordApp.Dialogs.BulletsAndNumbering.ViewModels
{
  public class DefineNewListBaseViewModel: BindableBase
  {
    protected NumberDefinitionEditor numberDefinitionEditor;
    protected readonly WordDocumentViewModel wordDocumentViewModel;
    protected readonly WBEWordDocument wordDocument;
    protected readonly EditorView editor;

    protected Func<WBEListPreviewDrawer> GetListPreviewDrawer { get; private set; }

    public DefineNewListBaseViewModel(NumberDefinitionEditor numberDefinitionEditor, WordDocumentViewModel wordDocumentViewModel, WBEWordDocument wordDocument, EditorView editor, Func<WBEListPreviewDrawer> getListPreviewDrawer)
    {
      this.numberDefinitionEditor = numberDefinitionEditor;
      this.wordDocumentViewModel = wordDocumentViewModel;
      this.wordDocument = wordDocument;
      this.editor = editor;
      GetListPreviewDrawer = getListPreviewDrawer;
    }
  }
}
