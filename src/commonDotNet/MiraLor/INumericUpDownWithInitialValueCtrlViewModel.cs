using System.Windows.Input;

namespace MiraLor
{
    /// <summary>
    /// The data context of a <see cref="NumericUpDownWithInitialValueCtrl"/>: a value kept between
    /// Min and Max, and an initial value that stands for it while IsAuto is set.
    /// </summary>
    public interface INumericUpDownWithInitialValueCtrlViewModel
    {
        double Min { get; set; }

        double Max { get; set; }

        double Value { get; set; }

        /// <summary>
        /// The value the box shows, as "Auto", while IsAuto is set.
        /// </summary>
        double Initial { get; set; }

        /// <summary>
        /// Set while no value of its own has been given; typing a value clears it.
        /// </summary>
        bool IsAuto { get; set; }

        /// <summary>
        /// Goes back to the initial value (IsAuto).
        /// </summary>
        ICommand ResetCommand { get; }
    }
}
