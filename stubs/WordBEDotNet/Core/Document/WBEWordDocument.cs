// Stands in for the native document engine: an open document.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// An open document: its model, its presentations (page and web view), undo and redo, load
    /// and save of plain text, track changes, protection, the format painter and the document's
    /// settings. Collaboration is a service that is not here: a session never starts.
    /// </summary>
    public partial class WBEWordDocument : EngineObject
    {
        internal readonly TextDocument Model;
        internal Task Loading;
        internal int LanguageCode;
        internal bool LoadedOk;
        private WBEWordDocumentListener _listener;
        private readonly List<IWordDocumentChangeListener> _changeListeners = new List<IWordDocumentChangeListener>();
        private WBEPagesPresentation _pages;
        private WBEWebPresentation _web;
        private string _protectionPassword;
        private bool _spellCheckEnabled = true;
        private SpellChecker _spellChecker;
        private volatile bool _cancelLoading;
        private int _autoSavePauses;
        private PropertyStore _textFormat;
        private PropertyStore _paragraphFormat;
        private PropertyStore _graphicFormat;
        private Action<EditorView> _lastRepeat;
        private Action<RepeatCommandUIDelegate> _uiRepeat;
        private Func<RepeatCommandUIDelegate, bool> _canUIRepeat;
        private String16Vector _creators = new String16Vector();

        internal WBEWordDocument(TextDocument model)
        {
            Model = model;
        }

        internal IEnumerable<WBEDocPresentation> Presentations => new WBEDocPresentation[] { _pages, _web }.Where(p => p != null);

        /// <summary>
        /// The page view of the document, when one is open.
        /// </summary>
        internal WBEPagesPresentation Pages => _pages;

        internal void Load(string path, Encoding encoding, WBEDocumentLoaderListener listener, Action loaded = null)
        {
            try
            {
                listener?.onProgress(0);
                if (_cancelLoading)
                {
                    listener?.onCanceled();
                    return;
                }
                Model.Load(path, encoding);
                loaded?.Invoke();
                LoadedOk = true;
                listener?.onProgress(1000);
                listener?.onSuccess();
            }
            catch (UnauthorizedAccessException)
            {
                listener?.onError(WBEDocumentError.accessDenied);
            }
            catch (OutOfMemoryException)
            {
                listener?.onError(WBEDocumentError.outOfMemory);
            }
            catch (Exception exception)
            {
                WordBEDotNet.Log("load failed: " + exception.Message);
                listener?.onError(WBEDocumentError.other);
            }
        }

        internal void NotifyChange(ChangeType change)
        {
            foreach (IWordDocumentChangeListener listener in _changeListeners.ToArray())
            {
                listener.onChange(change);
            }
        }

        public bool isLoadedOk()
        {
            Loading?.Wait();
            return LoadedOk;
        }

        public void cancelLoading()
        {
            _cancelLoading = true;
        }

        public bool isModified()
        {
            return Model.Modified;
        }

        public void setListener(WBEWordDocumentListener listener)
        {
            _listener = listener;
        }

        public void registerChangeListener(IWordDocumentChangeListener listener)
        {
            if (listener != null && !_changeListeners.Contains(listener))
            {
                _changeListeners.Add(listener);
            }
        }

        public WBEPagesPresentation createPagesPresentation(WBEPagesPresentationDelegate presentationDelegate, int displayPixelsPerInch)
        {
            _pages = new WBEPagesPresentation(this, presentationDelegate, displayPixelsPerInch);
            return _pages;
        }

        public WBEWebPresentation createWebPresentation(WBEWebPresentationDelegate presentationDelegate, float viewPadding, int displayPixelsPerInch, bool forSubDocument)
        {
            _web = new WBEWebPresentation(this, presentationDelegate, viewPadding, displayPixelsPerInch);
            return _web;
        }

        public void closePagesPresentation()
        {
            _pages = null;
        }

        public void closeWebPresentation()
        {
            _web = null;
        }

        public void willCloseDocument()
        {
        }

        public void close(WordDocumentCloseType closeType)
        {
            if (closeType == WordDocumentCloseType.SAVE_CHANGES && Model.FilePath != null)
            {
                Model.Save(Model.FilePath);
            }
            _pages = null;
            _web = null;
            _changeListeners.Clear();
            _workingCopyFolder = null;
        }

        /// <summary>
        /// Saves the main text as plain text (as RTF for an RTF file); the listener hears the end.
        /// </summary>
        public void saveAsync(string path, WBEFileType fileType, WBEDocumentOperationListener listener)
        {
            Task.Run(() => Save(path, listener, true, fileType == WBEFileType.Rtf));
        }

        /// <summary>
        /// Writes a copy of the text as plain text, whatever the type (as RTF for an RTF copy),
        /// leaving the document's own file alone. PDF and XPS files of the pages come from the
        /// page exporter (createPageExporter), which hands other types here.
        /// </summary>
        public void exportAsync(string path, WBEFileType fileType, WBEDocumentOperationListener listener)
        {
            Task.Run(() => Save(path, listener, false, fileType == WBEFileType.Rtf));
        }

        private volatile bool _cancelSaving;

        private void Save(string path, WBEDocumentOperationListener listener, bool becomesFile, bool asRtf)
        {
            try
            {
                listener?.onProgress(0);
                if (_cancelSaving)
                {
                    _cancelSaving = false;
                    listener?.onCanceled();
                    return;
                }
                string filePath = Model.FilePath;
                bool modified = Model.Modified;
                Model.Save(path, null, asRtf);
                if (!becomesFile)
                {
                    Model.FilePath = filePath;
                    Model.Modified = modified;
                }
                else
                {
                    _savedToFile = true;
                    WriteWorkingCopy();
                }
                listener?.onProgress(1000);
                listener?.onSuccess();
            }
            catch (UnauthorizedAccessException)
            {
                listener?.onError(WBEDocumentError.accessDenied);
            }
            catch (IOException)
            {
                listener?.onError(WBEDocumentError.outOfStorage);
            }
        }

        public void cancelSaving()
        {
            _cancelSaving = true;
        }

        /// <summary>
        /// Loads the file again in place of the current content.
        /// </summary>
        public void reloadFromFileAsync(string path, WBEDocumentReloadListener listener)
        {
            Task.Run(() =>
            {
                try
                {
                    listener?.willChangeDocument();
                    listener?.onProgress(0);
                    Model.Load(path, Model.FileEncoding);
                    listener?.onProgress(1000);
                    listener?.onSuccess();
                }
                catch (Exception exception)
                {
                    WordBEDotNet.Log("reload failed: " + exception.Message);
                    listener?.onError(exception is UnauthorizedAccessException ? WBEDocumentError.accessDenied : WBEDocumentError.other);
                }
            });
        }

        public bool CanUndo()
        {
            return Model.Undo.CanUndo;
        }

        public bool CanRedo()
        {
            return Model.Undo.CanRedo;
        }

        public void Undo()
        {
            string theme = Model.Theme.Key;
            if (Model.DoUndo())
            {
                NotifyTextRestored(theme);
            }
        }

        public void Redo()
        {
            string theme = Model.Theme.Key;
            if (Model.DoRedo())
            {
                NotifyTextRestored(theme);
            }
        }

        /// <summary>
        /// Undo and redo put back whole stories: each presentation tells its text listeners that
        /// its text changed, and the change listeners hear of a theme put back.
        /// </summary>
        private void NotifyTextRestored(string theme)
        {
            foreach (WBEDocPresentation presentation in Presentations)
            {
                presentation.NotifyTextStyleChanged(0, presentation.getEditorView().getTextLength(), TextChangesFlags.TEXT_CHANGED);
            }
            if (Model.Theme.Key != theme)
            {
                NotifyChange(ChangeType.ThemeChanged);
            }
        }

        /// <summary>
        /// Remembers the last repeatable edit (typing, a deletion, span or paragraph properties
        /// set, a table or a table of contents inserted), so Repeat can do it again at the
        /// selection of the editor being edited then.
        /// </summary>
        internal void RecordRepeat(Action<EditorView> edit)
        {
            _lastRepeat = edit;
            _uiRepeat = null;
        }

        /// <summary>
        /// Remembers a last command that the program carries out (paste, insert picture ...), and
        /// the delegate's can- member that allows it again, when it has one.
        /// </summary>
        internal void RecordUIRepeat(Action<RepeatCommandUIDelegate> command, Func<RepeatCommandUIDelegate, bool> can = null)
        {
            _lastRepeat = null;
            _uiRepeat = command;
            _canUIRepeat = can ?? (uiDelegate => true);
        }

        public bool CanRepeat(RepeatCommandUIDelegate uiDelegate)
        {
            return _uiRepeat != null ? _canUIRepeat(uiDelegate) : _lastRepeat != null && ActiveEditor != null;
        }

        /// <summary>
        /// True when the last command to repeat is one the program carries out (paste, insert
        /// picture ...) rather than an edit of the engine.
        /// </summary>
        public bool IsUIRepeat()
        {
            return _uiRepeat != null;
        }

        /// <summary>
        /// Does the last command again: through the program's delegate for its commands, else
        /// the edit in the editor being edited now.
        /// </summary>
        public void Repeat(RepeatCommandUIDelegate uiDelegate)
        {
            if (CanRepeat(uiDelegate))
            {
                if (_uiRepeat != null)
                {
                    _uiRepeat(uiDelegate);
                }
                else
                {
                    _lastRepeat(ActiveEditor);
                }
            }
        }

        /// <summary>
        /// The editor being edited now: the header, footer, note or text box open in the
        /// presentation in use (page view first), else its main text.
        /// </summary>
        internal EditorView ActiveEditor => Presentations.Select(p => p.ActiveSubPresentation?.Editor ?? p.Editor).FirstOrDefault();

        public void TextFormatPainter_CopyFormat(WBEDocPresentation presentation)
        {
            EditorView editor = presentation.getEditorView();
            Run run = editor.Story.RunsIn(editor.SelectionStart, editor.SelectionStart).First();
            _textFormat = run.Props.Clone();
            _paragraphFormat = editor.Story.Paragraphs[editor.Story.ParagraphIndexAt(editor.SelectionStart)].Props.Clone();
            _graphicFormat = null;
        }

        public bool HasTextFormatPainterProperties()
        {
            return _textFormat != null;
        }

        /// <summary>
        /// Applies the copied span properties (and, for a whole paragraph, its paragraph
        /// properties) to the selection; they are kept for the next paste.
        /// </summary>
        public void TextFormatPainter_PasteFormat(WBEDocPresentation presentation)
        {
            if (_textFormat == null)
            {
                return;
            }
            EditorView editor = presentation.getEditorView();
            Model.BeginChange("Format painter");
            foreach (Run run in editor.Story.RunsIn(editor.SelectionStart, editor.SelectionEnd, true))
            {
                run.Props = _textFormat.Clone();
            }
            if (_paragraphFormat != null && editor.SelectionEnd > editor.SelectionStart)
            {
                foreach (int pi in editor.Story.ParagraphsIn(editor.SelectionStart, editor.SelectionEnd))
                {
                    editor.Story.Paragraphs[pi].Props = _paragraphFormat.Clone();
                }
            }
            Model.EndChange();
        }

        public void GraphicFormatPainter_CopyFormat(WBEDocPresentation presentation)
        {
            GraphicRecord graphic = presentation.getEditorView().SelectedGraphics.FirstOrDefault();
            _graphicFormat = graphic?.Props.Clone();
            _textFormat = null;
        }

        public bool HasGraphicFormatPainterProperties()
        {
            return _graphicFormat != null;
        }

        public void GraphicFormatPainter_PasteFormat(int pageIdx, int graphicId, int textPos, HitGraphicArea area, WBEPagesPresentation presentation)
        {
            GraphicRecord graphic = Model.Graphics.FirstOrDefault(g => g.Id == graphicId);
            if (_graphicFormat == null || graphic == null)
            {
                return;
            }
            Model.BeginChange("Format painter");
            graphic.Props = _graphicFormat.Clone();
            Model.EndChange();
        }

        public bool trackingEnabled()
        {
            return Model.TrackChanges;
        }

        internal readonly VisualizationMode Visualization = new VisualizationMode { trackingVisualMode = TrackingVisualMode.entire_text };

        public VisualizationMode getVisualizationMode()
        {
            return Visualization;
        }

        public bool hasComments()
        {
            return Model.Comments.Count > 0;
        }

        public BookmarksVector getBookmarks()
        {
            BookmarksVector vector = new BookmarksVector();
            vector.AddRange(Model.Bookmarks.Where(b => !b.Hidden).OrderBy(b => b.Name, StringComparer.CurrentCultureIgnoreCase).Select(b => new Bookmark(b)));
            return vector;
        }

        public WBEBookmarkManager createBookmarkManager(IWBEBookmarkManagerListener listener)
        {
            return new WBEBookmarkManager(this, listener);
        }

        public WBEPageExporter createPageExporter(WBEFileType fileType)
        {
            return new WBEPageExporter(this, fileType);
        }

        public string getCurrentAuthorName()
        {
            return Model.Author;
        }

        public void setAuthorName(string name)
        {
            Model.Author = name ?? "";
        }

        public String16Vector getDocumentCreators()
        {
            return new String16Vector(_creators);
        }

        public void setDocumentCreators(String16Vector creators)
        {
            _creators = new String16Vector(creators);
        }

        public bool hasProtection()
        {
            return _protectionPassword != null;
        }

        /// <summary>
        /// Protects the document with a password; answers whether it is protected.
        /// </summary>
        public bool setProtection(string password)
        {
            _protectionPassword = password ?? "";
            return true;
        }

        /// <summary>
        /// Removes the protection when the password matches; answers whether it was removed.
        /// </summary>
        public bool removeProtection(string password)
        {
            if (_protectionPassword == null || _protectionPassword == (password ?? ""))
            {
                _protectionPassword = null;
                return true;
            }
            return false;
        }

        public void enableSpellChecker(bool enable)
        {
            _spellCheckEnabled = enable;
        }

        internal bool SpellCheckEnabled => _spellCheckEnabled && _spellChecker != null;

        internal SpellChecker SpellCheckerInUse => _spellChecker;

        public void setSpellChecker(SpellChecker spellChecker)
        {
            _spellChecker = spellChecker;
        }

        /// <summary>
        /// Keeps the defaults of new documents: the values of a span, paragraph or section editor
        /// (the selection's, after the dialog applied them), written to the defaults file.
        /// </summary>
        public void saveDefaultDocumentProperties(string defaultsPath, PropertiesEditorBase properties)
        {
            if (properties == null || string.IsNullOrEmpty(defaultsPath))
            {
                return;
            }
            string group = properties is SpanPropertiesEditor ? "span" : properties is SectionPropertiesEditor ? "section" : "paragraph";
            try
            {
                Defaults.Save(defaultsPath, group, name => properties.NativeEditor[name].Value);
            }
            catch (IOException exception)
            {
                WordBEDotNet.Log("defaults not saved: " + exception.Message);
            }
        }

        internal readonly AutoCorrectRuleUpdateInfoVector AutoCorrectRules = new AutoCorrectRuleUpdateInfoVector();

        public void updateAutoCorrectRules(AutoCorrectRuleUpdateInfoVector rules)
        {
            AutoCorrectRules.Clear();
            if (rules != null)
            {
                AutoCorrectRules.AddRange(rules);
            }
        }

        public void pauseAutoSave()
        {
            _autoSavePauses++;
        }

        public void resumeAutoSave()
        {
            _autoSavePauses = Math.Max(0, _autoSavePauses - 1);
        }

        public void startCollaborating(string documentId, string revision, string userId, string sessionId, string proxyUrl, int collabModelVersion, StringVector headers)
        {
        }

        public static void closeCollaborationSessionForDocument(string documentId, string revision, string userId, string sessionId, string proxyUrl, StringVector headers)
        {
        }

        public CollaborationSyncResult syncWithoutApply()
        {
            return new CollaborationSyncResult();
        }

        public bool hasPendingChanges()
        {
            return false;
        }

        public void applyPendingChanges()
        {
        }

        public void disconnectCollaboration()
        {
        }

        public void markDocumentSavedOnServer()
        {
            Model.Modified = false;
        }

        public void acknowledgeErrorAndLeaveCollaboration(ErrorResponseCode error)
        {
        }
    }
}
