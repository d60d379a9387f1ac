/*
 * Holds one address offset for a numeric up-down control that has a reset-to-initial action: the
 * bounds, the current value and the initial value are plain doubles taken from Inches. IsAuto
 * tracks whether the offset is still in its initial state; editing Value clears it, and the reset
 * command sets it again and raises a change for Value.
 */
using System.Diagnostics;
using System.Windows.Input;
using quarefen.MeasureTypes;
using MiraLor;

namespace WordApp.Dialogs.Mailings.Envelopes.ViewModels
{
	[DebuggerDisplay("{DebuggerDisplay}")]
	public class AddressOffsetViewModel : ViewModelBase, INumericUpDownWithInitialValueCtrlViewModel
	{
		public AddressOffsetViewModel(
			  Inches min
			, Inches max
			, Inches value
			, Inches initial)
		{
			Min = min.Value;
			Max = max.Value;
			_value = value.Value;
			Initial = initial.Value;
			// Auto mode holds at construction only when the given value and the initial value are
			// exactly equal as doubles.
			IsAuto = Value == Initial;
		}

		private string DebuggerDisplay => $"{Min}<={Value}>={Max} | Initial: {Initial}";

		public double Min { get; set; }
		public double Max { get; set; }
		public double Initial { get; set; }
		public bool IsAuto { get; set; }

		private double _value;

		public double Value
		{
			get => _value;
			set
			{
				// Any assignment clears IsAuto, even one that leaves the number unchanged.
				IsAuto = false;
				SetProperty(ref _value, value, nameof(Value));
			}
		}

		private ICommand _resetCommand;

		public ICommand ResetCommand => _resetCommand ?? (_resetCommand = new DelegateCommand(_ =>
		{
			IsAuto = true;
			NotifyPropertyChanged(nameof(Value));
		}));
	}
}
