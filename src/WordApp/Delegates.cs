/*
 * Delegate signatures for point and rect conversion, document-change notices, autocorrect
 * rectangle lookup, table selection infos and task-state changes.
 */
using System.Collections.Generic;
using System.Windows;

using quarefen.wordbe;

namespace WordApp;

internal delegate Point ConvertPointDelegate(Point arg);

internal delegate Rect ConvertRectDelegate(Rect arg);

public delegate void DocumentChangedDelegate();

public delegate Rect GetAutoCorrectRectInWholeViewDelegate(Cursor cursor, AutoCorrectRulesID autoCorrectRuleId);

public delegate void TableSelectionInfosReady(int rectIdx, List<ITableSelectionAndMoveDelegate> infos);

internal delegate void TasksStateChanged();
