/*
 * A radio button that shows two strings, a heading and a body, in text blocks named in its XAML.
 * Both strings are dependency properties that default to empty. Their change callbacks copy each
 * new value's text into the matching text block, so bindings and direct sets update the display
 * the same way.
 */
using System.Windows;
using System.Windows.Controls;

namespace WordApp.Dialogs.Mailings.Labels.Controls
{
	/// <summary>
	/// Interaction logic for HeadingAndBodyRadioButton.xaml
	/// </summary>
	public partial class HeadingAndBodyRadioButton : RadioButton
	{
		#region Dependencies
		public static readonly DependencyProperty HeadingTextProperty
			= DependencyProperty.Register(
				nameof(HeadingText),
				typeof(string),
				typeof(HeadingAndBodyRadioButton),
				new PropertyMetadata(string.Empty, SetHeadingText));

		public static readonly DependencyProperty BodyTextProperty
			= DependencyProperty.Register(
				nameof(BodyText),
				typeof(string),
				typeof(HeadingAndBodyRadioButton),
				new PropertyMetadata(string.Empty, SetBodyText));
		#endregion

		#region Properties
		public string HeadingText
		{
			get => (string)GetValue(HeadingTextProperty);
			set => SetValue(HeadingTextProperty, value);
		}

		public string BodyText
		{
			get => (string)GetValue(BodyTextProperty);
			set => SetValue(BodyTextProperty, value);
		}

		#endregion

		public HeadingAndBodyRadioButton()
		{
			InitializeComponent();
		}

		private static void SetHeadingText(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is HeadingAndBodyRadioButton hbrb)
			{
				// Both values are typed as object, so this compares references rather than string
				// contents.
				if (e.NewValue == e.OldValue)
				{
					return;
				}

				var text = e.NewValue.ToString();

				SetText(hbrb.xHeadingTextBlock, text);
			}
		}

		/// <summary>
		/// Mirrors SetHeadingText but targets the body text block.
		/// </summary>
		private static void SetBodyText(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is HeadingAndBodyRadioButton hbrb)
			{
				if (e.NewValue == e.OldValue)
				{
					return;
				}

				var text = e.NewValue.ToString();

				SetText(hbrb.xBodyTextBlock, text);
			}
		}

		/// <summary>
		/// Shared by both callbacks, so each one only has to choose its target block.
		/// </summary>
		private static void SetText(TextBlock textBlock, string text)
		{
			textBlock.Text = text;
		}
	}
}
