/*
 * Returns the table selection delegates for a rectangle index.
 */
using System.Collections.Generic;

namespace WordApp;

public interface ITableSelectionModel
{
    List<ITableSelectionAndMoveDelegate> GetTableSelectionInfos(int rectIdx);
}
