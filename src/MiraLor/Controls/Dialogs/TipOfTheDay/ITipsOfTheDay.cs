using System;
using System.Collections.Generic;

namespace MiraLor.Controls.Dialogs.TipOfTheDay
{
    /// <summary>
    /// The tips of the day of an application, by number.
    /// </summary>
    public interface ITipsOfTheDay
    {
        /// <summary>
        /// Each tip's number with the delegate that builds its view model.
        /// </summary>
        Dictionary<int, Func<TipOfTheDayViewModel>> Tips { get; }

        /// <summary>
        /// The tip that follows the given number, the first one after the last; null when there
        /// are no tips. The number of the returned tip is given out.
        /// </summary>
        TipOfTheDayViewModel GetNextTip(int previousNumber, out int number);
    }
}
