// Stands in for the native document engine: find and replace in a document.
using System;
using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// Finds and replaces in the story of a presentation and tells its listener what happened:
    /// found, replaced, not found, the start position or the end of the selection reached. A
    /// search runs from the start position onwards and wraps around the story once when told to
    /// restart; with a search range (search in selection) it stays in the range.
    /// </summary>
    public partial class WBEWordDocFindController : EngineObject
    {
        private enum Operation
        {
            None,
            FindNext,
            FindPrev,
            Replace,
            ReplaceAll
        }

        private readonly WBEDocPresentation _presentation;
        private readonly WBEWordDocFindListener _listener;
        private string _pattern = string.Empty;
        private bool _wholeWords;
        private bool _matchCase;
        private bool _restart;
        private bool _running;
        private int _position;
        private int _rangeStart = -1;
        private int _rangeEnd = -1;
        private TDTextRange _lastFound = new TDTextRange(-1, -1);
        private Operation _lastOperation;
        private string _lastReplaceText;
        private DocumentEditorTextId _textId = DocumentEditorTextId.mainText;
        private int _subIndex = -1;

        internal WBEWordDocFindController(WBEDocPresentation presentation, WBEWordDocFindListener listener)
        {
            _presentation = presentation;
            _listener = listener;
        }

        private Story Story => _presentation.Story;

        private TextDocument Document => _presentation.Document;

        private FinderResultDocumentId ResultId
        {
            get
            {
                switch (_textId)
                {
                    case DocumentEditorTextId.footnote:
                        return FinderResultDocumentId.footnote;
                    case DocumentEditorTextId.endnote:
                        return FinderResultDocumentId.endnote;
                    case DocumentEditorTextId.comment:
                        return FinderResultDocumentId.comment;
                    case DocumentEditorTextId.header:
                        return FinderResultDocumentId.header;
                    case DocumentEditorTextId.footer:
                        return FinderResultDocumentId.footer;
                    case DocumentEditorTextId.mainTextTextbox:
                    case DocumentEditorTextId.headerTextbox:
                    case DocumentEditorTextId.footerTextbox:
                        return FinderResultDocumentId.textbox;
                    default:
                        return FinderResultDocumentId.mainText;
                }
            }
        }

        private SubDocumentInfo SubDocument => new SubDocumentInfo(_textId, _subIndex, (uint)Math.Max(0, _presentation.PageOfParagraph(Story.ParagraphIndexAt(_position))));

        private bool InRange => _rangeStart >= 0 && _rangeEnd >= 0;

        public void restartIfNotFound(bool restart)
        {
            _restart = restart;
        }

        public void setSearchPattern(string pattern)
        {
            _pattern = pattern ?? string.Empty;
        }

        public void setMatchWholeWords(bool wholeWords)
        {
            _wholeWords = wholeWords;
        }

        /// <summary>
        /// (The engine's spelling of the name.)
        /// </summary>
        public void setCaseSesitivity(bool matchCase)
        {
            _matchCase = matchCase;
        }

        /// <summary>
        /// Starts a search session in a text of the document from a position, up to an end
        /// (-1: no end, the whole text).
        /// </summary>
        public void startFinder(DocumentEditorTextId textId, int subIndex, int startPos, int endPos)
        {
            _running = true;
            _textId = textId;
            _subIndex = subIndex;
            if (endPos >= 0)
            {
                setSearchRangePositions(textId, subIndex, startPos, endPos);
            }
            else
            {
                setStartPos(textId, subIndex, startPos);
            }
        }

        public void setStartPos(DocumentEditorTextId textId, int subIndex, int pos)
        {
            _textId = textId;
            _subIndex = subIndex;
            _position = Story.Clamp(pos);
            _rangeStart = _rangeEnd = -1;
            _lastFound = new TDTextRange(-1, -1);
        }

        public void setSearchRangePositions(DocumentEditorTextId textId, int subIndex, int start, int end)
        {
            _textId = textId;
            _subIndex = subIndex;
            _rangeStart = Story.Clamp(Math.Min(start, end));
            _rangeEnd = Story.Clamp(Math.Max(start, end));
            _position = _rangeStart;
            _lastFound = new TDTextRange(-1, -1);
        }

        public void stopFinder()
        {
            _running = false;
        }

        public void cancel()
        {
            _lastOperation = Operation.None;
            _listener?.cancelled();
        }

        private List<int> Hits()
        {
            List<int> hits = Document.FindAll(Story, _pattern, _matchCase, _wholeWords);
            return InRange ? hits.Where(h => h >= _rangeStart && h + _pattern.Length <= _rangeEnd).ToList() : hits;
        }

        public void findNext()
        {
            _lastOperation = Operation.FindNext;
            Find(true, false);
        }

        public void findPrev()
        {
            _lastOperation = Operation.FindPrev;
            Find(false, false);
        }

        /// <summary>
        /// The next match from the position: reports it (or not found, or the end of the range)
        /// and answers it, or null.
        /// </summary>
        private TDTextRange Find(bool forward, bool forReplace)
        {
            List<int> hits = Hits();
            // After a match the search goes on from its end (forwards) or its start (backwards).
            int from = _lastFound.isInvalid() ? _position : forward ? _lastFound.getEndPosition() : _lastFound.getStartPosition();
            int? hit = forward ? hits.Where(h => h >= from).Cast<int?>().FirstOrDefault()
                : hits.Where(h => h + _pattern.Length <= from).Cast<int?>().LastOrDefault();
            if (hit == null && hits.Count > 0)
            {
                if (InRange)
                {
                    _listener?.endOfSelectionReached();
                }
                else if (_restart)
                {
                    hit = forward ? hits.First() : hits.Last();
                }
            }
            if (hit == null)
            {
                if (forReplace && InRange)
                {
                    _listener?.notFoundForReplaceInSelection(_lastFound);
                }
                else if (forReplace)
                {
                    _listener?.notFoundForReplace(ResultId, SubDocument, _lastFound);
                }
                else if (InRange)
                {
                    _listener?.notFoundInSelection();
                }
                else
                {
                    _listener?.notFound(ResultId);
                }
                return null;
            }
            TDTextRange found = new TDTextRange(hit.Value, hit.Value + _pattern.Length);
            _lastFound = found;
            _position = forward ? found.getEndPosition() : found.getStartPosition();
            _listener?.found(ResultId, SubDocument, found);
            return found;
        }

        /// <summary>
        /// Replaces the match found last (when it is still there) and finds the next one.
        /// </summary>
        public void replace(string replaceText, int languageCode)
        {
            _lastOperation = Operation.Replace;
            _lastReplaceText = replaceText;
            string with = replaceText ?? string.Empty;
            if (!_lastFound.isInvalid() && IsMatchAt(_lastFound.getStartPosition()))
            {
                TDTextRange range = new TDTextRange(_lastFound.getStartPosition(), _lastFound.getEndPosition());
                _listener?.willReplace(ResultId, SubDocument, range, with, false);
                ReplaceAt(range.getStartPosition(), with);
                TDTextRange replaced = new TDTextRange(range.getStartPosition(), range.getStartPosition() + with.Length);
                _listener?.didReplace(ResultId, SubDocument, replaced, with, false);
                _position = replaced.getEndPosition();
                _lastFound = replaced;
            }
            _presentation.Owner.RecordUIRepeat(uiDelegate => uiDelegate.replace());
            Find(true, true);
        }

        /// <summary>
        /// Replaces every match (in the range when there is one), as one undo step; then reports
        /// not found, which closes the operation.
        /// </summary>
        public void replaceAll(string replaceText, int languageCode)
        {
            _lastOperation = Operation.ReplaceAll;
            _lastReplaceText = replaceText;
            _presentation.Owner.RecordUIRepeat(uiDelegate => uiDelegate.replace());
            string with = replaceText ?? string.Empty;
            List<int> hits = Hits();
            if (hits.Count > 0)
            {
                _presentation.Editor.Change("ReplaceAll", () =>
                {
                    int shift = 0;
                    foreach (int hit in hits)
                    {
                        int at = hit + shift;
                        TDTextRange range = new TDTextRange(at, at + _pattern.Length);
                        _listener?.willReplace(ResultId, SubDocument, range, with, true);
                        Document.DeleteText(Story, at, at + _pattern.Length);
                        _presentation.NotifyTextDeleted(at, _pattern.Length);
                        Document.InsertText(Story, at, with);
                        _presentation.NotifyTextInserted(at, with.Length);
                        _listener?.didReplace(ResultId, SubDocument, new TDTextRange(at, at + with.Length), with, true);
                        shift += with.Length - _pattern.Length;
                    }
                    if (InRange)
                    {
                        _rangeEnd = Story.Clamp(_rangeEnd + shift);
                    }
                });
            }
            _listener?.notFound(ResultId);
        }

        private bool IsMatchAt(int pos)
        {
            return Document.FindAll(Story, _pattern, _matchCase, _wholeWords).Contains(pos);
        }

        private void ReplaceAt(int pos, string with)
        {
            _presentation.Editor.Change("Replace", () =>
            {
                Document.DeleteText(Story, pos, pos + _pattern.Length);
                _presentation.NotifyTextDeleted(pos, _pattern.Length);
                int end = Document.InsertText(Story, pos, with);
                _presentation.NotifyTextInserted(pos, end - pos);
                _presentation.Editor.Select(pos, end);
                if (InRange)
                {
                    _rangeEnd = Story.Clamp(_rangeEnd + with.Length - _pattern.Length);
                }
            });
        }

        /// <summary>
        /// After the end of the search range: goes on with the same operation in the whole text.
        /// </summary>
        public void continueLastOperationInWholeDocument()
        {
            _rangeStart = _rangeEnd = -1;
            _listener?.startedSearchingInWholeDocument();
            switch (_lastOperation)
            {
                case Operation.FindNext:
                    findNext();
                    break;
                case Operation.FindPrev:
                    findPrev();
                    break;
                case Operation.Replace:
                    replace(_lastReplaceText, 0);
                    break;
                case Operation.ReplaceAll:
                    replaceAll(_lastReplaceText, 0);
                    break;
            }
        }

        /// <summary>
        /// After the end of the search range: stops there.
        /// </summary>
        public void abortLastOperationInWholeDocument()
        {
            _lastOperation = Operation.None;
        }
    }
}
