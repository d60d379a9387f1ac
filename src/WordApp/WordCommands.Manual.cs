using System;
using System.IO;
using System.Windows.Documents;
using System.Windows.Input;
using MiraLor;
using MiraLor.ResourceManagement;

namespace WordApp
{
    /// <summary>
    /// Custom commands for Word application
    /// </summary>
    public partial class WordCommands : OfficeCommandsBase
    {
        /// <summary>
        /// Ensures all manual commands are created and initialized
        /// </summary>
        private static void EnsureManualCommands()
        {
            // Document navigation commands
            EnsureManualCommand("GoToTop", EditingCommands.MoveToDocumentStart);
            // Navigation commands are tied to the built-in EditingCommands, while the other names
            // below are passed with no existing command.
            EnsureManualCommand("GoToBottom", EditingCommands.MoveToDocumentEnd);
            
            // Page layout commands
            EnsureManualCommand("LayoutMenuPageSize");
            // Each name here must match the string used by its property getter below, or the
            // getter asks for a different command.
            EnsureManualCommand("LayoutMenuA4");
            EnsureManualCommand("LayoutMenuA3");
            EnsureManualCommand("LayoutMenuA5");
            EnsureManualCommand("LayoutMenuB4");
            EnsureManualCommand("LayoutMenuLetter");
            EnsureManualCommand("LayoutMenuTabloid");
            EnsureManualCommand("LayoutMenuLedger");
            EnsureManualCommand("LayoutMenuLegal");
            EnsureManualCommand("LayoutMenuStatement");
            EnsureManualCommand("LayoutMenuExecutive");
            EnsureManualCommand("LayoutMenuFolio");
            EnsureManualCommand("LayoutMenuQuarto");
            
            // Text editing commands
            EnsureManualCommand("EditInsertEnDash");
            // The insert commands differ only by name. What each one inserts is decided by
            // whatever handles the command.
            EnsureManualCommand("EditInsertEmDash");
            EnsureManualCommand("EditInsertNonbreakingHyphen");
            EnsureManualCommand("EditInsertSoftHyphen");
            
            // Comments commands
            EnsureManualCommand("DeleteCommentWithId");
            
            // Bullets and numbering commands
            EnsureManualCommand("ApplyLibraryList");
            // Library and document lists are separate commands, so a handler for one does not
            // receive the other.
            EnsureManualCommand("ApplyDocumentList");
            
            // Page layout custom commands
            EnsureManualCommand("LayoutMenuCustomPaperSize");
            // These two custom layout commands go last in the list. A handler for
            // LayoutMenuCustomMargin is reached through the same name used by its getter.
            EnsureManualCommand("LayoutMenuCustomMargin");
        }
        
        /// <summary>
        /// Gets the application name for commands
        /// </summary>
        public override string ApplicationCommandsName
        {
            // This name identifies the command set to the base class and must stay the same for
            // anything keyed by it.
            get { return "Word"; }
        }

        /// <summary>
        /// Gets the code file prefix for X.cs generation
        /// </summary>
        public override string CodeFilePrefix
        {
            get
            {
                // The path is relative, so it resolves against the process's current working
                // directory, not this source file. Moving the file or running from another folder
                // changes where it points.
                string file = @"../../../WordCommands";

                // The check adds ".cs", but the returned value has no extension, because callers
                // get a prefix rather than a file name.
                if (!File.Exists(file + ".cs"))
                {
                    // Failing here stops code generation outright instead of writing output to a
                    // path that no longer holds this file.
                    throw new Exception("File path has been changed. Adjust path for code generation");
                }

                return file;
            }
        }

        #region gets/sets
        /// <summary>
        /// Gets select page size
        /// </summary>
        public static RoutedCommand LayoutMenuPageSize
        {
            // Every getter goes through EnsureManualCommand with a literal name, so a typo creates
            // or looks up a command other than the one listed above.
            get { return EnsureManualCommand("LayoutMenuPageSize"); }
        }

        /// <summary>
        /// Gets custom margin
        /// </summary>
        public static RoutedCommand LayoutMenuCustomMargin
        {
            get { return EnsureManualCommand("LayoutMenuCustomMargin"); }
        }

        /// <summary>
        /// Gets page size A4
        /// </summary>
        public static RoutedCommand LayoutMenuA4
        {
            get { return EnsureManualCommand("LayoutMenuA4"); }
        }

        /// <summary>
        /// Gets page size A3
        /// </summary>
        public static RoutedCommand LayoutMenuA3
        {
            get { return EnsureManualCommand("LayoutMenuA3"); }
        }

        /// <summary>
        /// Gets page size A5
        /// </summary>
        public static RoutedCommand LayoutMenuA5
        {
            get { return EnsureManualCommand("LayoutMenuA5"); }
        }

        /// <summary>
        /// Gets page size B4 (ISO)
        /// </summary>
        public static RoutedCommand LayoutMenuB4
        {
            get { return EnsureManualCommand("LayoutMenuB4"); }
        }

        /// <summary>
        /// Gets page size Letter
        /// </summary>
        public static RoutedCommand LayoutMenuLetter
        {
            get { return EnsureManualCommand("LayoutMenuLetter"); }
        }

        /// <summary>
        /// Gets page size Tabloid
        /// </summary>
        public static RoutedCommand LayoutMenuTabloid
        {
            get { return EnsureManualCommand("LayoutMenuTabloid"); }
        }

        /// <summary>
        /// Gets page size Ledger
        /// </summary>
        public static RoutedCommand LayoutMenuLedger
        {
            get { return EnsureManualCommand("LayoutMenuLedger"); }
        }

        /// <summary>
        /// Gets page size Legal
        /// </summary>
        public static RoutedCommand LayoutMenuLegal
        {
            get { return EnsureManualCommand("LayoutMenuLegal"); }
        }

        /// <summary>
        /// Gets page size Statement
        /// </summary>
        public static RoutedCommand LayoutMenuStatement
        {
            get { return EnsureManualCommand("LayoutMenuStatement"); }
        }

        /// <summary>
        /// Gets page size Executive
        /// </summary>
        public static RoutedCommand LayoutMenuExecutive
        {
            get { return EnsureManualCommand("LayoutMenuExecutive"); }
        }

        /// <summary>
        /// Gets page size Folio
        /// </summary>
        public static RoutedCommand LayoutMenuFolio
        {
            get { return EnsureManualCommand("LayoutMenuFolio"); }
        }

        /// <summary>
        /// Gets page size Quarto (Letter Plus)
        /// </summary>
        public static RoutedCommand LayoutMenuQuarto
        {
            get { return EnsureManualCommand("LayoutMenuQuarto"); }
        }

        /// <summary>
        /// Gets insert En dash
        /// </summary>
        public static RoutedCommand EditInsertEnDash
        {
            get { return EnsureManualCommand("EditInsertEnDash"); }
        }

        /// <summary>
        /// Gets insert Em dash
        /// </summary>
        public static RoutedCommand EditInsertEmDash
        {
            get { return EnsureManualCommand("EditInsertEmDash"); }
        }

        /// <summary>
        /// Gets insert Nonbreaking hyphen
        /// </summary>
        public static RoutedCommand EditInsertNonbreakingHyphen
        {
            get { return EnsureManualCommand("EditInsertNonbreakingHyphen"); }
        }

        /// <summary>
        /// Gets insert Soft hyphen
        /// </summary>
        public static RoutedCommand EditInsertSoftHyphen
        {
            get { return EnsureManualCommand("EditInsertSoftHyphen"); }
        }

        /// <summary>
        /// Gets delete comment with id
        /// </summary>
        public static RoutedCommand DeleteCommentWithId
        {
            get { return EnsureManualCommand("DeleteCommentWithId"); }
        }

        /// <summary>
        /// Gets apply library list
        /// </summary>
        public static RoutedCommand ApplyLibraryList
        {
            get { return EnsureManualCommand("ApplyLibraryList"); }
        }

        /// <summary>
        /// Gets apply document list
        /// </summary>
        public static RoutedCommand ApplyDocumentList
        {
            get { return EnsureManualCommand("ApplyDocumentList"); }
        }

        /// <summary>
        /// Gets define new bullet
        /// </summary>
        public static RoutedCommand DefineNewBullet
        {
            // This name is not in the EnsureManualCommands list, so it is only requested when this
            // property is read.
            get { return EnsureManualCommand("DefineNewBullet"); }
        }

        /// <summary>
        /// Gets define new number format
        /// </summary>
        public static RoutedCommand DefineNewNumberFormat
        {
            // This name is not in the EnsureManualCommands list, so it is only requested when this
            // property is read.
            get { return EnsureManualCommand("DefineNewNumberFormat"); }
        }

        /// <summary>
        /// Gets set numbering value
        /// </summary>
        public static RoutedCommand SetNumberingValue
        {
            // This name is not in the EnsureManualCommands list, so it is only requested when this
            // property is read.
            get { return EnsureManualCommand("SetNumberingValue"); }
        }

        /// <summary>
        /// Gets define new multilevel list
        /// </summary>
        public static RoutedCommand DefineNewMultilevelList
        {
            // This name is not in the EnsureManualCommands list, so it is only requested when this
            // property is read.
            get { return EnsureManualCommand("DefineNewMultilevelList"); }
        }

        /// <summary>
        /// Gets remove library
        /// </summary>
        public static RoutedCommand RemoveLibraryList
        {
            // The property name RemoveLibraryList and its string must stay identical, and this
            // name is not in the list above.
            get { return EnsureManualCommand("RemoveLibraryList"); }
        }

        /// <summary>
        /// Gets insert tab character
        /// </summary>
        public static RoutedCommand InsertTab
        {
            // InsertTab is also absent from the list above, so it is only obtained through this
            // getter.
            get { return EnsureManualCommand("InsertTab"); }
        }

        #endregion
    }

    /// <summary>
    /// Initializes controls manager for Word commands.
    /// </summary>
    public class InitControlsManager
    {
        /// <summary>
        /// Construct this before any WordCommands property is used, so a standalone run has its
        /// commands registered first.
        /// </summary>
        public InitControlsManager()
        {
            // A null Application.Current also gives false, so a process without a WPF application
            // object is treated the same as one hosted by another application type.
            var isApp = (System.Windows.Application.Current as MSApplication) != null;

            // Registration happens only when not running inside an MSApplication. In that case
            // this constructor does nothing.
            if (!isApp)
            {
                // The namespace of WordCommands is passed, so renaming the namespace changes what
                // the controls manager is given.
                ControlsManager.Initialize(new WordCommands(), typeof(WordCommands).Namespace);
            }
        }
    }
}
