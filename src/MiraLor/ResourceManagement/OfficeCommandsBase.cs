using System.Windows.Input;

namespace MiraLor.ResourceManagement
{
    /// <summary>
    /// Base of an application's command set: registers the control descriptors and gives the
    /// commands shared by the office applications. Every command is found by its id through
    /// ControlsManager, so the same id always yields the same command.
    /// </summary>
    public abstract class OfficeCommandsBase
    {
        /// <summary>
        /// Registers the application's descriptors with ControlsManager.
        /// </summary>
        public abstract void InitializeCommandDescriptors();

        /// <summary>
        /// Name of the application's command set.
        /// </summary>
        public abstract string ApplicationCommandsName { get; }

        /// <summary>
        /// Path, without extension, of the source file that holds the command set.
        /// </summary>
        public abstract string CodeFilePrefix { get; }

        public static RoutedCommand RedoRepeat => EnsureCommand("RedoRepeat");

        public static RoutedCommand ShowComments => EnsureCommand("ShowComments");

        public static RoutedCommand SelectAll => EnsureCommand("SelectAll");

        public static RoutedCommand BringForward => EnsureCommand("BringForward");

        public static RoutedCommand BringToFront => EnsureCommand("BringToFront");

        public static RoutedCommand SendBackward => EnsureCommand("SendBackward");

        public static RoutedCommand SendToBack => EnsureCommand("SendToBack");

        public static RoutedCommand Translate => EnsureCommand("Translate");

        public static RoutedCommand AIAssistant => EnsureCommand("AIAssistant");

        public static RoutedCommand ChangePictureFile => EnsureCommand("ChangePictureFile");

        public static RoutedCommand ChangePictureOnline => EnsureCommand("ChangePictureOnline");

        public static RoutedCommand Crop => EnsureCommand("Crop");

        public static RoutedCommand CropStart => EnsureCommand("CropStart");

        public static RoutedCommand CropToFill => EnsureCommand("CropToFill");

        public static RoutedCommand CropToFit => EnsureCommand("CropToFit");

        public static RoutedCommand CropToShape => EnsureCommand("CropToShape");

        public static RoutedCommand CropAspectRatio => EnsureCommand("CropAspectRatio");

        /// <summary>
        /// The command with the id, created on first use.
        /// </summary>
        protected static RoutedCommand EnsureCommand(string id)
        {
            return ControlsManager.GetCommand(id);
        }

        /// <summary>
        /// The command with the id, created on first use for a command handled by code.
        /// </summary>
        protected static RoutedCommand EnsureManualCommand(string id)
        {
            return ControlsManager.EnsureCommand(id, null);
        }

        /// <summary>
        /// Makes the id stand for an existing command (a WPF built-in command, for instance),
        /// unless the id already has one, and returns the command the id stands for.
        /// </summary>
        protected static RoutedCommand EnsureManualCommand(string id, RoutedCommand existing)
        {
            return ControlsManager.EnsureCommand(id, existing);
        }
    }
}
