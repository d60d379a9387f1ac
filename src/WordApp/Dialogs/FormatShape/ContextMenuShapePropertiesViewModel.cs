/*
 * Shape properties model used from the context menu, where each change is applied to the selected
 * graphic at once. Line weight and line style changes both end in ApplyGraphicProperties. That
 * method first leaves crop mode if needed, then prepares, applies and refreshes the editor's
 * values.
 */
using quarefen.wordbe;
using MiraLor;
using System;
using System.Windows.Input;

namespace WordApp.Dialogs.FormatShape
{
    public class ContextMenuShapePropertiesViewModel : ShapePropertiesViewModel
    {
        public LineStyleItemViewModel _selectedLineStyle;

        public ContextMenuShapePropertiesViewModel(WordDocumentViewModel documentViewModel, EditorView editor, GraphicViewModel selectedGraphic) 
            : base(documentViewModel, editor, selectedGraphic)
        {
        }

        public ICommand SelectLineWeight => new DelegateCommand(arg => SetLineWeight(arg));

        private void SetLineWeight(object arg)
        {
            LineWidthProperty.SelectedLineWeight = (float)Convert.ToDouble(arg);

            ApplyGraphicProperties();
        }

        public override LineStyleItemViewModel SelectedLineStyle 
        {
            get => base.SelectedLineStyle;
            set
            {
                base.SelectedLineStyle = value;
                ApplyGraphicProperties();
            }
        }

        public override void ApplyGraphicProperties()
        {
            // Crop is toggled off before anything is applied when the editor has pending changes
            // and the selected graphic is in crop mode.
            if (GraphicEditor.isChanged() &&
                _documentViewModel?.MainTextViewModel?.SelectedGraphic?.ShapeEditorViewModel?.IsCrop == true)
            {
                _documentViewModel?.MainTextViewModel?.SelectedGraphic?.ShapeEditorViewModel?.ToggleCrop();
            }

            // Nothing is applied without a selected graphic. PrepareForApply must run before
            // applyGraphicProperties, and the editor is refreshed with the fixed flag value
            // afterwards.
            if (_documentViewModel?.MainTextViewModel?.SelectedGraphic?.HasSelectedGraphic == true)
            {
                PrepareForApply();

                _editor.applyGraphicProperties(GraphicEditor);

                _editor.refreshGraphicPropertiesEditor(GraphicEditor, 15872);
            }
        }
    }
}
