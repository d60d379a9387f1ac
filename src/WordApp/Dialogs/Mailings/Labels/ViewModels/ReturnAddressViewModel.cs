/*
 * Two web-view dialog models for label documents. TempLabelContentViewModel opens a temporary
 * .docx path from PathUtils.CreateTempFileWithExtension and shows an OK button.
 * ReturnAddressViewModel opens one fixed return-address document under the user configuration
 * folder and shows a save button. The static members build that fixed path once and let callers
 * check whether the file exists.
 */
using System.IO;
using MiraLor;
using OfficeSuite.Localization;
using PathUtils = WordApp.Utils.PathUtils;

namespace WordApp.Dialogs.Mailings.Labels.ViewModels
{
	public class TempLabelContentViewModel : WebViewInDialogViewModel
	{
		public TempLabelContentViewModel() : base(PathUtils.CreateTempFileWithExtension(".docx"),
			LocalizersRegistry.Localize("LabelContentDialog_Title"),
			LocalizersRegistry.Localize("GeneralDialog_OK"))
		{
		}
	}

	public class ReturnAddressViewModel : WebViewInDialogViewModel
	{
		public ReturnAddressViewModel() : base(
			ReturnAddressFilePath,
			LocalizersRegistry.Localize("ReturnAddressDialog_Title"),
			LocalizersRegistry.Localize("ReturnAddressDialog_SaveButton")
		)
		{
		}

		#region static
		private static string ReturnAddressFileName { get; } = "ReturnAddress.docx";
		/// <summary>
		/// Static initializers run in declaration order, so the file name is already set here and
		/// this evaluates to ".docx".
		/// </summary>
		private static string ReturnAddressFileType { get; } = Path.GetExtension(ReturnAddressFileName);
		private static string ReturnAddressDirectory { get; } = Path.Combine(ApplicationEx.ConfigurationUserDataPath, "Labels");
		/// <summary>
		/// Resolves to the user data path, then Labels, then ReturnAddress.docx, computed once when
		/// the class is first used.
		/// </summary>
		public static string ReturnAddressFilePath { get; } = Path.Combine(ReturnAddressDirectory, ReturnAddressFileName);
		/// <summary>
		/// Checked against the file system on each read, not cached.
		/// </summary>
		public static bool ReturnAddressFileExists => File.Exists(ReturnAddressFilePath);
		#endregion
	}
}
