/*
 * Provides view models behind document property controls. AlignmentViewModel gets an alignment
 * editor from the EditorView and owns it until disposal. It exposes a lazily built alignment
 * property whose apply callback pushes the editor's values back through the document view model as
 * an asynchronous change command. AnyPropertyViewModel is a generic base that stores a getter, a
 * setter delegate and an optional can-set predicate, subscribes to an update collection and acts
 * as its own ICommand. BoldItalicPropertyViewModel merges two optional bold and italic flags into
 * one localized style string, in both directions.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MiraLor;
using quarefen.wordbe;
using System.ComponentModel;
using MiraLor.Controls;
using MiraLor.Utils;

namespace WordApp.DocProperties
{
    public class AlignmentViewModel : BasePropertiesViewModel, IPropertyUpdateCollection, IDisposable
    {
        /// <summary>
        /// Editor surface used to create, refresh and apply the alignment editor.
        /// </summary>
        private EditorView _editor;
        /// <summary>
        /// Owned by this view model: it is disposed and nulled in ReleaseAlignmentEditor.
        /// </summary>
        private AlignmentEditor _alignmentEditor;

        public AlignmentViewModel(WordDocumentViewModel documentViewModel, EditorView editor, bool readOnlyStartPosProperties = true)
            : base(documentViewModel)
        {
            _editor = editor;

            // The readOnlyStartPosProperties flag goes straight to the editor factory; callers
            // that omit it get true.
            _alignmentEditor = editor.createAlignmentEditor(readOnlyStartPosProperties);
        }

        IntPropertyViewModel _alignment = null;
        public IntPropertyViewModel Alignment
        {
            get
            {
                // Created on first access only. It receives this view model as its update
                // collection, the apply callback, the editor's alignment value and
                // CanApplyProperty, so the editor must not be released before the first read.
                return _alignment ?? (_alignment = new IntPropertyViewModel("Alignment", this, ApplyAlignment,
                 _alignmentEditor.alignment, CanApplyProperty));
            }
        }

        /// <summary>
        /// Table infos are cleared only when the editor reports a change, and this happens before
        /// the apply runs. The method is async void so it fits the callback slot of the property
        /// view model.
        /// </summary>
        private async void ApplyAlignment()
        {
            if (_alignmentEditor.isChanged())
            {
                _documentViewModel?.ActiveEditingViewModel?.ClearTableInfos();
            }
            await ApplyAlignmentTask();
        }

        /// <summary>
        /// Applies the editor unconditionally, without the change check or table-info clearing done
        /// in ApplyAlignment.
        /// </summary>
        public async Task ApplyAlignmentTask()
        {
            await CallAsyncAction(() =>
            {
                _editor.applyAlignmentProperties(_alignmentEditor);
            });
        }

        private async Task CallAsyncAction(Action action)
        {
            // Each action runs through the document view model's async task runner, flagged as a
            // ChangeCommand and given a fixed label.
            await _documentViewModel.callAsyncTask(() =>
            {
                action();
            }, CommandTypeFlags.ChangeCommand, "ApplyParagraphPropertiesAsynTask");
        }

        /// <summary>
        /// Can be called repeatedly: the null-conditional dispose and the reset to null make later
        /// calls do nothing. After release, Update would have no editor to reset.
        /// </summary>
        public void ReleaseAlignmentEditor()
        {
            _alignmentEditor?.Dispose();
            _alignmentEditor = null;
        }

        /// <summary>
        /// The order matters: the editor's properties are reset first, then the EditorView refills
        /// them, and only then are subscribers told to update, so they read fresh values.
        /// </summary>
        public void Update()
        {
            _alignmentEditor.resetProperties();
            _editor.refreshAlignmentEditor(_alignmentEditor);
            UpdateProperties();
        }

        #region IDisposable Support

        /// <summary>
        /// Set after the first Dispose so that the finalizer and explicit calls release the editor
        /// only once.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// The editor is released whether disposing is true or false, because the inner block does
        /// not test the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                {
                    ReleaseAlignmentEditor();
                }

                disposedValue = true;
            }
        }

        ~AlignmentViewModel()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit dispose the finalizer is suppressed, so Dispose(false) is not run
            // a second time.
            GC.SuppressFinalize(this);
        }
       

        /// <summary>
        /// Returns true unconditionally.
        /// </summary>
        public bool CanExecute()
        {
            bool result = true;

            return result;
        }
        #endregion
    }

    
    /// <summary>
    /// OptionalProperty is the type of the value getter, TypeValue is the type of the bound Value,
    /// and DelegateSetValue is the type of the setter callback. Value is a plain auto-property
    /// here; subclasses override it to read and write through the getter.
    /// </summary>
    public class AnyPropertyViewModel<OptionalProperty, TypeValue, DelegateSetValue> : ViewModelBase, System.Windows.Input.ICommand, IPropertyUpdate
    {
        /// <summary>
        /// Name raised by Update so that bindings to Value refresh.
        /// </summary>
        public static readonly string ValueProperty = "Value";  
        protected readonly DelegateSetValue _t;
        protected readonly Predicate<object> _canSet;

        protected readonly OptionalProperty _valueGetter;
        protected readonly string _propertyName;

        public AnyPropertyViewModel(string propertyName, IPropertyUpdateCollection notifyUpdate, DelegateSetValue 
            t, OptionalProperty valueGetter, Predicate<object> canSetValue)
        {
            _t = t;
            _valueGetter = valueGetter;
            _propertyName = propertyName;
            _canSet = canSetValue;
            // With a null collection the view model never subscribes, so it is refreshed only by
            // its own Execute or setter.
            if (notifyUpdate != null)
            {
                notifyUpdate.SubscribeToPropertyUpdate(this);
            }
        }

        public virtual TypeValue Value { get; set; }

        public virtual void Update()
        {
            this.NotifyPropertyChanged(AnyPropertyViewModel<OptionalProperty, TypeValue, DelegateSetValue>.ValueProperty);
        }

        /// <summary>
        /// The object returns itself, so a binding can use the property view model directly as its
        /// command.
        /// </summary>
        public System.Windows.Input.ICommand Command { get { return this; } }

        /// <summary>
        /// Handlers are attached to CommandManager.RequerySuggested only when a predicate exists.
        /// Without one, CanExecute is constantly true and there is nothing to requery.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (_canSet != null)
                {
                    System.Windows.Input.CommandManager.RequerySuggested += value;
                }
            }
            remove
            {
                if (_canSet != null)
                {
                    System.Windows.Input.CommandManager.RequerySuggested -= value;
                }
            }
        }

        /// <summary>
        /// Fires the preview-execute notification, then raises the Value change. The setter
        /// delegate is not invoked here.
        /// </summary>
        public virtual void Execute(object parameter)
        {
            DelegateAndRoutedCommandsManager.FirePreviewCommandExecute(this);
            Update();
        }

        public virtual bool CanExecute(object parameter)
        {
            // A null predicate makes the command executable for any parameter.
            return (_canSet == null || _canSet(parameter));
        }
    }

    /// <summary>
    /// The italic flag lives in the base _valueGetter and the bold flag in _boldValueGetter. The
    /// base setter delegate is passed as null.
    /// </summary>
    public class BoldItalicPropertyViewModel : AnyPropertyViewModel<BoolOptionalProperty, string, ToggleDelegate>
    {
        public static readonly string BoldStyleProperty = "BoldStyle";
        public static readonly string ItalicStyleProperty = "ItalicStyle";

        BoolOptionalProperty _boldValueGetter;

        /// <summary>
        /// Localized once, when the object is built, in the order Regular, Bold, Italic,
        /// BoldAndItalic.
        /// </summary>
        BindingList<string> _valuesList = new BindingList<string>()
        {
            OfficeSuite.Localization.LocalizersRegistry.Localize("FontDialog_Regular"),
            OfficeSuite.Localization.LocalizersRegistry.Localize("FontDialog_Bold"),
            OfficeSuite.Localization.LocalizersRegistry.Localize("FontDialog_Italic"),
            OfficeSuite.Localization.LocalizersRegistry.Localize("FontDialog_BoldAndItalic"),
        };

        public BoldItalicPropertyViewModel(string propertyName, IPropertyUpdateCollection notifyUpdate,
            BoolOptionalProperty boldValueGetter, BoolOptionalProperty italicValueGetter,
            Predicate<object> canSetValue) :
            base(propertyName, notifyUpdate, null, italicValueGetter, canSetValue)
        {
            _boldValueGetter = boldValueGetter;
        }

        public override void Update()
        {
            base.Update();
            
            this.NotifyPropertyChanged(BoldStyleProperty);
            this.NotifyPropertyChanged(ItalicStyleProperty);
        }

        public override string Value
        {
            get
            {
                // If either flag is unset, the result is null. With bold true and italic false the
                // result is "Bold"; with both true it is "BoldAndItalic"; with only italic true it
                // is "Italic"; with both false it stays "Regular" (each as the localized text).
                if (_valueGetter != null)
                {
                    string str = OfficeSuite.Localization.LocalizersRegistry.Localize("FontDialog_Regular");

                    if (!_boldValueGetter.hasValue() || !_valueGetter.hasValue())
                    {
                        str = null;
                    }
                    else if (_boldValueGetter.hasValue() && _boldValueGetter.value())
                    {
                        str = OfficeSuite.Localization.LocalizersRegistry.Localize("FontDialog_Bold");
                        if (_valueGetter.hasValue() && _valueGetter.value())
                        {
                            str = OfficeSuite.Localization.LocalizersRegistry.Localize("FontDialog_BoldAndItalic");
                        }
                    }
                    else if (_valueGetter.hasValue() && _valueGetter.value())
                    {
                        str = OfficeSuite.Localization.LocalizersRegistry.Localize("FontDialog_Italic");
                    }
                    return str;
                }
                return null;
            }

            set
            {
                if (_valueGetter != null)
                {
                    // A null or empty value resets both flags, so the getter then yields null.
                    if (string.IsNullOrEmpty(value))
                    {
                        _valueGetter.reset();
                        _boldValueGetter.reset();
                    }
                    else
                    {
                        string reg = OfficeSuite.Localization.LocalizersRegistry.Localize("FontDialog_Regular");
                        string bld = OfficeSuite.Localization.LocalizersRegistry.Localize("FontDialog_Bold");
                        string ital = OfficeSuite.Localization.LocalizersRegistry.Localize("FontDialog_Italic");

                        // An exact match with the Regular text clears both flags. Any other text
                        // sets each flag by substring search, so the localized BoldAndItalic text
                        // must contain both the localized Bold and Italic texts to turn both flags
                        // on.
                        if (value == reg)
                        {
                            _boldValueGetter.setValue(false);
                            _valueGetter.setValue(false);
                        }
                        else
                        {
                            _boldValueGetter.setValue(value.Contains(bld));
                            _valueGetter.setValue(value.Contains(ital));
                        }
                    }
                }
                // Runs even when there is no getter, so bindings are notified after every set.
                Update();
            }
        }

        /// <summary>
        /// Returns non-localized names, and an unset flag counts as "Regular".
        /// </summary>
        public string BoldStyle
        {
            get
            {
                if (_boldValueGetter.hasValue() && _boldValueGetter.value())
                {
                    return "Bold";
                }
                return "Regular";
            }
        }

        /// <summary>
        /// Returns non-localized names, and an unset italic flag counts as "Normal".
        /// </summary>
        public string ItalicStyle
        {
            get
            {
                if (_valueGetter.hasValue() && _valueGetter.value())
                {
                    return "Italic";
                }
                return "Normal";
            }
        }

        /// <summary>
        /// Returns the same list instance on every read.
        /// </summary>
        public BindingList<string> ValuesList
        {
            get
            {
                return _valuesList;
            }
        }
    }
}
