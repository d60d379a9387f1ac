/*
 * Represents one UI Automation text range as a pair of character positions in the active editor
 * view. Most instances are registered with a TextChangesRangeUpdater, which calls SetPositions as
 * text is inserted or deleted. Clients then compare, expand, move and read the range through the
 * interface methods. Character, paragraph and document units are handled; format, word and line
 * fall back to paragraph, and page falls back to document. Those fallbacks and the unsupported
 * calls are reported through telemetry. Select queues its work on the dispatcher.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Automation.Text;
using WordApp.Utils;

namespace WordApp
{
    [SuppressMessage("Potential Code Quality Issues", "RECS0165:Asynchronous methods should return a Task instead of void", Justification = "<Pending>")]
    public class TextRangeProvider : ITextRangeProvider
    {
        /// <summary>
        /// Shared counter appended to each range's hint to build ids such as "Selection 5" for the
        /// log; it grows with every range created.
        /// </summary>
        private static int idIndex = 0;

        private PixelsTwipsAndIPs twipsAndIPs;
        private readonly TextChangesRangeUpdater _rangeUpdater;
        private int start;
        private int end;
        private readonly IDispatcher _dispatcher;

        private string Id { get; }

        /// <summary>
        /// Registers with the updater first, so the range follows edits at once; a null updater
        /// leaves it untracked. LogCtor runs before DocumentViewModel is assigned, so logging at
        /// this point must not touch the view model.
        /// </summary>
        public TextRangeProvider(WordDocumentViewModel documentViewModel, TextChangesRangeUpdater rangeUpdater, IDispatcher dispatcher, string hint = "")
        {
            _dispatcher = dispatcher;
            _rangeUpdater = rangeUpdater;
            _rangeUpdater?.RegisterRange(this);
            Id = $"{hint} {idIndex++}";
            LogCtor();
            this.DocumentViewModel = documentViewModel;
        }

        /// <summary>
        /// Goes through the setters, so an inverted pair collapses rather than swaps: start 10, end
        /// 5 first gives [10,10], then End=5 pulls Start down to give [5,5].
        /// </summary>
        public TextRangeProvider(WordDocumentViewModel documentViewModel, TextChangesRangeUpdater rangeUpdater, IDispatcher dispatcher, int start, int end, string hint = "")
            : this(documentViewModel, rangeUpdater, dispatcher, hint)
        {
            this.Start = start;
            this.End = end;
        }

        public PixelsTwipsAndIPs TwipsAndIPs => twipsAndIPs ?? (twipsAndIPs = new PixelsTwipsAndIPs());
        protected WordBasePresenterViewModel ViewModel => DocumentViewModel.ActiveViewModel;
        protected WordDocumentViewModel DocumentViewModel { get; }
        /// <summary>
        /// These read the active view model on every access, so they follow a change of view;
        /// DocumentEndPosition is the last valid character index.
        /// </summary>
        protected quarefen.wordbe.EditorView EditorView => ViewModel.Model.getEditorView();
        protected int DocumentLength => EditorView.getTextLength();
        protected int DocumentEndPosition => DocumentLength - 1;

        /// <summary>
        /// Setting a new value logs it and pushes End up when needed, e.g. Start=15 on [10,12]
        /// gives [15,15]; setting the current value does nothing.
        /// </summary>
        public int Start
        {
            get => start;
            protected set
            {
                if (start != value)
                {
                    LogProperty(value, nameof(Start));
                    start = value;
                    if (start > end)
                        end = start;
                }
            }
        }

        /// <summary>
        /// Mirror of Start: End=5 on [10,20] pulls Start down to give [5,5].
        /// </summary>
        public int End
        {
            get => end;
            protected set
            {
                if (end != value)
                {
                    LogProperty(value, nameof(End));
                    end = value;
                    if (end < start)
                        start = end;
                }
            }
        }

        /// <summary>
        /// Called by the updater after edits; it bypasses the property setters and swaps an
        /// inverted pair, so (20,10) becomes [10,20] instead of collapsing.
        /// </summary>
        internal void SetPositions(int start, int end)
        {
            LogMethod(result: null, args: new object[] { start, end });
            this.start = start;
            this.end = end;
            SortStartAndEnd();
        }

        private void SortStartAndEnd()
        {
            /// the start and end must always have the start <= end
            if (start > end)
            {
                // swap start and end
                var _tmpEnd = end;
                var _tmpStart = start;
                start = _tmpEnd;
                end = _tmpStart;
            }
        }

        protected int GetRangeEnd(bool forward, quarefen.wordbe.TDTextRange range)
        {
            return forward ? range.getEndPosition() : range.getStartPosition();
        }

        protected int GetEndpoint(TextPatternRangeEndpoint endpoint)
        {
            return endpoint == TextPatternRangeEndpoint.Start ? Start : End;
        }

        protected void SetEndpoint(TextPatternRangeEndpoint endpoint, int value)
        {
            if (endpoint == TextPatternRangeEndpoint.Start)
            {
                Start = value;
            }
            else
            {
                End = value;
            }
        }

        /// <summary>
        /// Returns the paragraph containing pos, widened by one character past its end unless that
        /// end is the final position; e.g. with 50 characters a paragraph [0,19] becomes [0,20],
        /// while one ending at 49 stays as is.
        /// </summary>
        private quarefen.wordbe.TDTextRange GetCurrentParagraphRange(int pos)
        {
            pos = pos.Clamp(min: 0, max: DocumentEndPosition); // getParagraphAtPosition(...) crashes if Start lies between -1 and 0
            var editorView = EditorView;
            var paragraphRange = editorView.getParagraphAtPosition(pos, outputEmptyRangeIfAtTheEnd: true);
            if (paragraphRange.getEndPosition() < DocumentLength - 1) // Don't extend range by 1 if it is the last paragraph in the document.
            {
                paragraphRange.set(paragraphRange.getStartPosition(), paragraphRange.getEndPosition() + 1);
            }
            return paragraphRange;
        }

        // *** ITextRangeProvider implementations  

        public void AddToSelection()
        {
            LogMethod();
            Select();
        }

        /// <summary>
        /// The copy has the same positions and registers with the same updater, so it tracks edits
        /// independently. Its id reuses this id as hint only when LogIncrementalIds is set, e.g.
        /// "Selection 5 9".
        /// </summary>
        public virtual ITextRangeProvider Clone()
        {
            LogMethod();
            return new TextRangeProvider(DocumentViewModel, _rangeUpdater, _dispatcher, Start, End, AccessibilityUtils.LogIncrementalIds ? Id : string.Empty);
        }

        /// <summary>
        /// Equality means identical Start and End; ranges of any other provider type never compare
        /// equal.
        /// </summary>
        public bool Compare(ITextRangeProvider range)
        {
            LogMethod(args: range);
            if (range is TextRangeProvider r)
            {
                var rStart = r.Start;
                var rEnd = r.End;
                var iStart = Start;
                var iEnd = End;
                return iStart == rStart && iEnd == rEnd;
            }
            return false;
        }

        /// <summary>
        /// Example: this Start at 5 against a target End at 12 returns -7. A target of another
        /// provider type is reported through telemetry and treated as equal.
        /// </summary>
        public int CompareEndpoints(TextPatternRangeEndpoint endpoint, ITextRangeProvider targetRange, TextPatternRangeEndpoint targetEndpoint)
        {
            if (!(targetRange is TextRangeProvider otherRange))
            {
                // this should never happen
                LogMethod(newLine: false, args: new object[] { $"({endpoint}={GetEndpoint(endpoint)})", targetRange.GetType().Name, targetEndpoint }) ;
                AccessibilityUtils.TrackException("CompareEndpoints: Unexpected targetRange of type " + targetRange.GetType().Name);
                return 0;
            }

            var endpointValue = GetEndpoint(endpoint);
            // A negative result means this endpoint is before the target, matching the sign
            // convention of the automation interface.
            var result = endpointValue - otherRange.GetEndpoint(targetEndpoint);
            LogMethod(result: result, args: new object[] { $"({endpoint}={GetEndpoint(endpoint)})", otherRange, $"({targetEndpoint}={otherRange.GetEndpoint(targetEndpoint)})" });
            return result;
        }

        /// <summary>
        /// Expansion reads Start only. Character makes [Start, Start+1] capped at the last
        /// position, so a range starting at 10 becomes [10,11]. Paragraph and its fallbacks take
        /// the paragraph containing Start, Page and Document cover [0, last position], and other
        /// units leave the range unchanged.
        /// </summary>
        public virtual void ExpandToEnclosingUnit(TextUnit unit)
        {
            LogMethod(args: unit);
            switch (unit)
            {
                case TextUnit.Character:
                    End = Math.Min(Start + 1, DocumentEndPosition);
                    break;
                case TextUnit.Format:
                case TextUnit.Word:
                case TextUnit.Line:
                case TextUnit.Paragraph:
                    if (unit != TextUnit.Paragraph)
                    {
                        AccessibilityUtils.TrackUnimplementedMethod(nameof(ExpandToEnclosingUnit), unit);
                    }
                    var paragraph = GetCurrentParagraphRange(Start);
                    Start = paragraph.getStartPosition();
                    End = paragraph.getEndPosition();
                    break;
                case TextUnit.Page:
                case TextUnit.Document:
                    if (unit == TextUnit.Page)
                    {
                        AccessibilityUtils.TrackUnimplementedMethod(nameof(ExpandToEnclosingUnit), unit);
                    }
                    Start = 0;
                    End = DocumentEndPosition;
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Searching by attribute is not supported; the call is recorded and null is returned.
        /// </summary>
        public ITextRangeProvider FindAttribute(int attribute, object value, bool backward)
        {
            LogMethod(args: new object[] { attribute, value, backward });
            AccessibilityUtils.TrackUnimplementedMethod(nameof(FindAttribute), attribute, AutomationTextAttribute.LookupById(attribute)?.ProgrammaticName, value.ToString(), backward);
            return null;
        }

        public ITextRangeProvider FindText(string text, bool backward, bool ignoreCase)
        {
            LogMethod(args: new object[] { text, backward, ignoreCase });
            // Only the search text's length goes into telemetry, not the text itself.
            AccessibilityUtils.TrackUnimplementedMethod(nameof(FindText), text.Length, backward, ignoreCase);
            return null;
        }

        public object GetAttributeValue(int attribute)
        {
            LogMethod(args: attribute);
            AccessibilityUtils.TrackUnimplementedMethod(nameof(GetAttributeValue), attribute, AutomationTextAttribute.LookupById(attribute)?.ProgrammaticName);
            return AutomationElement.NotSupported;
        }

        /// <summary>
        /// Rectangles are produced only with ShowDebugRectangles; otherwise an empty array is
        /// returned.
        /// </summary>
        public virtual double[] GetBoundingRectangles()
        {
            LogMethod();
            if (AccessibilityUtils.ShowDebugRectangles)
            {
                // One caret rectangle per endpoint, computed in whole-view units; an empty range
                // reuses the start rectangle for both.
                var startCursor = ViewModel.GetCursorRectInWholeView(EditorView.waitCursorFromTextPosition(Start, 0));
                var endCursor = startCursor;
                if (Start != End)
                {
                    endCursor = ViewModel.GetCursorRectInWholeView(EditorView.waitCursorFromTextPosition(End, 0));
                }
                // After conversion to pixels, each rectangle is shifted by the view's screen
                // origin minus the scroll offset, e.g. origin (100,200) with scroll (0,50) moves
                // them by (100,150).
                startCursor = TwipsAndIPs.ipToPixels(startCursor);
                endCursor = TwipsAndIPs.ipToPixels(endCursor);
                var viewPosition = ViewModel.ActiveView.PointToScreen(new Point(0, 0));
                var scroll = TwipsAndIPs.ipToPixels(ViewModel.Scroll);
                viewPosition.Offset(-scroll.X, -scroll.Y);
                startCursor.Offset(viewPosition.X, viewPosition.Y);
                endCursor.Offset(viewPosition.X, viewPosition.Y);
                return AccessibilityUtils.RectArrayToDoubleArray(new Rect[] { startCursor, endCursor });
            }
            return AccessibilityUtils.RectArrayToDoubleArray(new Rect[] { });
        }

        public IRawElementProviderSimple[] GetChildren()
        {
            return new IRawElementProviderSimple[0];
        }

        public IRawElementProviderSimple GetEnclosingElement()
        {
            LogMethod();
            AccessibilityUtils.TrackUnimplementedMethod(nameof(GetEnclosingElement));
            return null;
        }

        /// <summary>
        /// Reads End minus Start characters from Start. A negative maxLength means no limit;
        /// otherwise the count is capped, so [10,30] with maxLength 5 reads five characters from
        /// 10. An empty range returns an empty string without touching the editor.
        /// </summary>
        public virtual string GetText(int maxLength)
        {
            LogMethod(args: maxLength);
            var length = Math.Abs(End - Start);
            if (length <= 0)
            {
                return string.Empty;
            }
            else if (maxLength >= 0 && length > maxLength)
            {
                length = maxLength;
            }
            var text = EditorView.getEntireTextStringForIC(Start, length);
            Log(text);
            return text;
        }

        /// <summary>
        /// A non-empty range is first expanded to the unit, then its Start moves by count units.
        /// The range then collapses onto the new Start and, unless it began empty, expands again.
        /// E.g. the empty range [10,10] moved 3 characters becomes [13,13] and returns 3. If Start
        /// ends where it was after the first expansion, 0 is reported even when the endpoint helper
        /// counted steps.
        /// </summary>
        public virtual int Move(TextUnit unit, int count)
        {
            LogMethod(args: new object[] { unit, count });
            if (count == 0)
            {
                return 0;
            }
            var wasEmptyRange = Start == End;

            if (!wasEmptyRange)
            {
                ExpandToEnclosingUnit(unit);
            }
            var start = Start;
            var _moved = MoveEndpointByUnit(TextPatternRangeEndpoint.Start, unit, count);
            End = Start;
            if (!wasEmptyRange)
            {
                ExpandToEnclosingUnit(unit);
            }
            if (Start == start) // nothing actually moved
            {
                _moved = 0;
            }
            return _moved;
        }

        /// <summary>
        /// The endpoint is set through the setters, so the other endpoint is dragged along if the
        /// pair would invert.
        /// </summary>
        public virtual void MoveEndpointByRange(TextPatternRangeEndpoint endpoint, ITextRangeProvider targetRange, TextPatternRangeEndpoint targetEndpoint)
        {
            if (targetRange is TextRangeProvider window)
            {
                LogMethod(args: new object[] { $"({endpoint}={GetEndpoint(endpoint)})", targetRange, $"({targetEndpoint}={window.GetEndpoint(targetEndpoint)})" });
                SetEndpoint(endpoint, window.GetEndpoint(targetEndpoint));
            }
            // else exception - should not happen
        }

        /// <summary>
        /// Returns how many units the endpoint moved; a zero count or a missing view model moves
        /// nothing.
        /// </summary>
        public virtual int MoveEndpointByUnit(TextPatternRangeEndpoint endpoint, TextUnit unit, int count)
        {
            LogMethod(args: new object[] { endpoint, unit, count });
            if (count == 0 || ViewModel == null)
            {
                return 0;
            }
            var _moved = 0;
            switch (unit)
            {
                case TextUnit.Character:
                    // Character moves are clamped to [0, last position]. From 3 with count -5 the
                    // endpoint stops at 0 and -3 is returned; from 47 with count 5 in a
                    // 50-character text it stops at 49 and returns 2.
                    var start = GetEndpoint(endpoint);
                    var newStart = start + count;
                    _moved = count;
                    if (newStart < 0)
                    {
                        _moved = -start;
                        newStart = 0;
                    }

                    var maxPosition = DocumentEndPosition;
                    if (newStart > maxPosition)
                    {
                        _moved = (int)maxPosition - start;
                        newStart = (int)maxPosition;
                    }

                    SetEndpoint(endpoint, newStart);
                    break;
                case TextUnit.Format:
                case TextUnit.Word:
                case TextUnit.Line:
                case TextUnit.Paragraph:
                    if (unit != TextUnit.Paragraph)
                    {
                        AccessibilityUtils.TrackUnimplementedMethod(nameof(MoveEndpointByUnit), endpoint, unit, count);
                    }
                    // One iteration per unit. Each step finds the paragraph holding the endpoint;
                    // if the endpoint already sits on that paragraph's end (forward) or start
                    // (backward) and is not next to either document edge, the neighbouring
                    // paragraph is taken instead. The endpoint then jumps to that paragraph's end
                    // or start. The loop stops early at the document's edges, and _moved counts
                    // each completed iteration.
                    for (int i = 0, l = Math.Abs(count); i < l; i++)
                    {
                        var forward = count > 0;
                        var localStart = GetEndpoint(endpoint);
                        if (forward && localStart == EditorView.getTextLength() || !forward && localStart == 0)
                        {
                            break;
                        }
                        var curPar = GetCurrentParagraphRange(localStart);
                        if (GetEndpoint(endpoint) == GetRangeEnd(forward, curPar) && localStart + 1 < EditorView.getTextLength() && localStart - 1 >= 0)
                        {// we are already at the start or end of the current paragraph, move to the next(if cmd forward) or to the previour one
                            curPar = GetCurrentParagraphRange(localStart + Math.Sign(count));
                        }
                        _moved += Math.Sign(count);
                        var newPos = GetRangeEnd(forward, curPar);
                        SetEndpoint(endpoint, newPos);
                    }
                    break;
                case TextUnit.Page:
                case TextUnit.Document:
                    if (unit == TextUnit.Page)
                    {
                        AccessibilityUtils.TrackUnimplementedMethod(nameof(MoveEndpointByUnit), endpoint, unit, count);
                    }
                    // Any positive count jumps to the last position and reports 1, and any
                    // negative count jumps to 0 and reports -1, whatever the magnitude.
                    if (count < 0)
                    {
                        _moved = -1;
                        SetEndpoint(endpoint, 0);
                    }
                    else
                    {
                        _moved = 1;
                        SetEndpoint(endpoint, DocumentEndPosition);
                    }
                    break;
                default:
                    break;
            }
            return _moved;
        }

        public virtual void RemoveFromSelection()
        {
            LogMethod();
            AccessibilityUtils.TrackUnimplementedMethod(nameof(RemoveFromSelection));
        }

        public virtual void ScrollIntoView(bool alignToTop)
        {
            LogMethod(args: alignToTop);
            ViewModel.MakePositionVisible(Start);
        }

        /// <summary>
        /// Work is queued on the dispatcher at Input priority, so Select returns before the
        /// selection changes, and Start and End are read when the callback runs, after any edits
        /// that arrived in between.
        /// </summary>
        public virtual void Select()
        {
            LogMethod();
            _dispatcher.BeginInvoke(new Action(() =>
            {
                Log(" apply selection");
                // Before selecting, the editor switches to the final tracking view when it needs
                // the entire text for editing. After selecting, special symbols are shown if the
                // selection holds hidden text and formatting symbols are off.
                if (EditorView.needsToSwitchToEntireTextOnEdit())
                    ViewModel.DocumentEditorCommands.SetVisualizationMode(quarefen.wordbe.TrackingVisualMode.final, true);
                EditorView.goTo(Start, End, makeSelectionVisible: true);
                ViewModel.MakeSelectionVisible(false);
                if (!ViewModel.IsShowingFormatingSymbols && EditorView.hasHiddenTextInSelection())
                {
                    ViewModel.ShowSpecialSymbols(true);
                }
            }), System.Windows.Threading.DispatcherPriority.Input);
        }

        // *** End ITextRangeProvider implementations

        protected void LogCtor([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName in a constructor yields ".ctor", so the entry reads like ".ctor
            // TextRangeProvider", or with a subclass name.
            Log($"{propertyName} {GetType().Name}");
        }

        protected void LogProperty(object value = null, [CallerMemberName] string propertyName = null)
        {
            Log($"{propertyName}={value}");
        }

        /// <summary>
        /// Pairs each argument with the parameter at the same index of the calling method, found by
        /// reflection on the runtime type, e.g. "MoveEndpointByUnit(endpoint=Start, unit=Character,
        /// count=3)". Callers must pass no more arguments than the method has parameters, and a
        /// non-null result is logged as a second entry.
        /// </summary>
        protected void LogMethod([CallerMemberName] string methodName = null, bool newLine = true, object result = null, params object[] args)
        {
            var parameters = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetParameters();
            var argsString = string.Empty;
            for (int i = 0, l = args.Length; i < l; i++)
            {
                argsString += $"{parameters[i].Name}={args[i]}{(i < l - 1 ? ", " : "")}";
            }
            Log($"{methodName}({argsString})", newLine || result != null);
            if (result != null)
            {
                Log($"Result={result}");
            }
        }

        /// <summary>
        /// Every entry is prefixed with ToString, e.g. "(Id:Selection 5, Start=10, End=20):
        /// Select()".
        /// </summary>
        private void Log(string message, bool newLine = true)
        {
            AccessibilityUtils.Log($"{this}: {message}", newLine);
        }

        public override string ToString()
        {
            return $"(Id:{Id}, Start={Start}, End={End})";
        }
    }
}
