namespace WordApp.Dialogs.BulletsAndNumbering
{
	using System.Collections.Generic;
	using System.Linq;
	using quarefen.wordbe;
	using OfficeSuite.Localization;

	/// <summary>
	/// Definition of bulleted or numbered list features.
	/// </summary>
	public static class ListDefinition
	{
		/// <summary>
		/// Each list is filled on first request and then returned as the same instance on every
		/// later call.
		/// </summary>
		private static List<AlignmentPair> alignments;

		private static List<SuffixPair> suffixes;

		private static List<NumberStylePair> styles;

		/// <summary>
		/// Gets a list of number styles.
		/// </summary>
		/// <returns>Returns the available number styles.</returns>
		public static IEnumerable<NumberStylePair> GetNumberStyles()
		{
			// Fetched only once. The source collection is disposed after copying, so only the
			// copied pairs are kept.
			if (styles == null)
			{
				styles = new List<NumberStylePair>();

				using (var newstyles = quarefen.wordbe.ListDefinitions.getDefaultListStyles())
				{
					foreach (var style in newstyles)
					{
						styles.Add(new NumberStylePair(style.first, style.second));
					}
				}
			}

			return styles;
		}

		/// <summary>
		/// Gets a list of available list alignments.
		/// </summary>
		/// <returns>Returns a list with the available alignments.</returns>
		public static IEnumerable<AlignmentPair> GetAlignments()
		{
			if (alignments == null)
			{
				// The keys are localized when each pair is built, so the text stays in the
				// language that was active on the first call. GetListSuffixes works the same way.
				alignments = new List<AlignmentPair>()
				{
					new AlignmentPair(Alignment.Left, "AligmentLeft"),
					new AlignmentPair(Alignment.Center, "AligmentCenter"),
					new AlignmentPair(Alignment.Right, "AligmentRight")
				};
			}

			return alignments;
		}

		/// <summary>
		/// Gets a list of available list suffixes.
		/// </summary>
		/// <returns>Returns a list with the available suffixes.</returns>
		public static IEnumerable<SuffixPair> GetListSuffixes()
		{
			if (suffixes == null)
			{
				suffixes = new List<SuffixPair>()
				{
					new SuffixPair(ListSuffix.Tab, "ListSuffixTabCharacter"),
					new SuffixPair(ListSuffix.Space, "ListSuffixSpace"),
					new SuffixPair(ListSuffix.Nothing, "ListSuffixNothing")
				};
			}

			return suffixes;
		}

		/// <summary>
		/// Gets the replacement string for each list level.
		/// </summary>
		/// <param name="numberDefinitionEditor">Gives the numbering format for each list.</param>
		/// <returns>Returns a dictionary that contains information about the format of the list for each level.</returns>
		public static IDictionary<string, string> GetLevelsReplacements(NumberDefinitionEditor numberDefinitionEditor)
		{
			// Maps the placeholders %1..%9 (levels 0..8) to each level's preview text. For
			// example, level 2 gets the key "%3". Editors for all nine levels are queried.
			return Enumerable.Range(0, 9).ToDictionary(GetLevelNumberFormat, level => numberDefinitionEditor.getEditorForLevel(level).getNumberingStylePreviewText());
		}

		/// <summary>
		/// Placeholders are one-based: level 0 becomes "%1" and level 8 becomes "%9".
		/// </summary>
		public static string GetLevelNumberFormat(int level) => "%" + (level + 1);
	}

	/// <summary>
	/// Represents a number styles with its representive text.
	/// </summary>
	public class NumberStylePair
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NumberStylePair"/> class.
		/// </summary>
		/// <param name="style">The number style enumeration.</param>
		/// <param name="text">Style text.</param>
		public NumberStylePair(NumberFormatProperty style, string text)
		{
			// Unlike the suffix and alignment pairs, the text is stored as given and is not
			// localized.
			this.Style = style;
			this.Text = text;
		}

		/// <summary>
		/// Gets the list style.
		/// </summary>
		public NumberFormatProperty Style { get; private set; }

		/// <summary>
		/// Gets the representative style text.
		/// </summary>
		public string Text { get; private set; }
	}

	/// <summary>
	/// Represents a setting with suffix properties with its representive text.
	/// </summary>
	public class SuffixPair
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SuffixPair"/> class.
		/// </summary>
		/// <param name="suffix">List suffix for the setting.</param>
		/// <param name="text">Text that represents the setting.</param>
		public SuffixPair(ListSuffix suffix, string text)
		{
			this.Suffix = suffix;
			this.Text = LocalizersRegistry.Localize(text);
		}

		/// <summary>
		/// Gets the list suffix setting.
		/// </summary>
		public ListSuffix Suffix { get; private set; }

		/// <summary>
		/// Gets the representative setting text.
		/// </summary>
		public string Text { get; private set; }
	}

	/// <summary>
	/// Represents an alignment setting options with it's representative text.
	/// </summary>
	public class AlignmentPair
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AlignmentPair"/> class.
		/// </summary>
		/// <param name="alignment">Alignment of the list.</param>
		/// <param name="text">List option text.</param>
		public AlignmentPair(Alignment alignment, string text)
		{
			this.Alignment = alignment;
			this.Text = LocalizersRegistry.Localize(text);
		}

		/// <summary>
		/// Gets the list alignment setting.
		/// </summary>
		public Alignment Alignment { get; private set; }

		/// <summary>
		/// Gets the representative alignment text.
		/// </summary>
		public string Text { get; private set; }
	}
}
