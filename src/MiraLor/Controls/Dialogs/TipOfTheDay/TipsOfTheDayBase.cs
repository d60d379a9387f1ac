/*
 * GetNextTip steps through the tips in ascending number order and wraps to the lowest number. It
 * calls only the chosen tip's delegate, so only that view model is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiraLor.Controls.Dialogs.TipOfTheDay
{
    /// <summary>
    /// Base of an application's tips of the day; the application lists its tips.
    /// </summary>
    public abstract class TipsOfTheDayBase : ITipsOfTheDay
    {
        public abstract Dictionary<int, Func<TipOfTheDayViewModel>> Tips { get; }

        public TipOfTheDayViewModel GetNextTip(int previousNumber, out int number)
        {
            var tips = Tips;
            number = 0;
            if (tips == null || tips.Count == 0)
            {
                return null;
            }

            var numbers = tips.Keys.OrderBy(n => n).ToList();
            // With no larger number, FirstOrDefault gives 0, which is used only if 0 is itself a
            // tip; otherwise the lowest number is taken, so tips 1, 3, 5 after 5 give 1.
            number = numbers.FirstOrDefault(n => n > previousNumber);
            if (!tips.ContainsKey(number))
            {
                number = numbers[0];
            }

            return tips[number]();
        }
    }
}
