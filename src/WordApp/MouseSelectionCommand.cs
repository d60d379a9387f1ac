/*
 * Base for mouse modes where the next mouse selection triggers an action, with paste-format and
 * highlight variants. Constructing one subscribes to command previews and main window key presses,
 * and EndCommand removes both and calls End. Escape or any non-ignored command ends the mode.
 * ExecuteCommand runs Execute with Parameter and ends the mode unless IsMultiMouseCommandMode is
 * set. Subclasses choose the cursor through CursorName and may widen the set of ignored commands.
 */
using System.Windows;
using System.Windows.Input;
using MiraLor;

namespace WordApp
{
	public abstract class MouseSelectionCommand
	{
		public System.Action<object> Execute { get; set; }
		public System.Action<object> End { get; set; }
		public object Parameter { get; set; }

		protected string CursorName { get; set; }

		public bool IsMultiMouseCommandMode { get; set; }

		private Cursor _cursor;

		public MouseSelectionCommand()
		{
			CursorName = string.Empty;
			DelegateAndRoutedCommandsManager.PreviewCommandExecute += DelegateAndRoutedCommandsManager_PreviewCommandExecute;

		    System.Windows.Input.KeyEventHandler escapeKeyDownHandler = MouseSelectionCommand_KeyDown;
            ((System.Windows.Application)MiraLor.MSApplication.Current).MainWindow.KeyDown += escapeKeyDownHandler;
		}

		void DelegateAndRoutedCommandsManager_PreviewCommandExecute(object command, System.EventArgs e)
		{
			if (IsIgnoredCommand(command))
			{
				return;
			}
			EndCommand();
		}

		private void MouseSelectionCommand_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				EndCommand();
				e.Handled = true;
			}
		}
		
		public abstract bool CanSelectGraphic { get;}

		public abstract bool ShouldExecCommandOnGraphicSelect {get;}

		/// <summary>
		/// In multi mode the command stays active after each execution until it is ended some other
		/// way.
		/// </summary>
		public virtual void ExecuteCommand()
		{
			if (Execute != null)
			{
				Execute(Parameter);
			}
			if (!IsMultiMouseCommandMode)
			{
				EndCommand();
			}
		}

		public virtual void EndCommand()
		{
			_cursor = null;

		    System.Windows.Input.KeyEventHandler escapeKeyDownHandler = MouseSelectionCommand_KeyDown;
            ((System.Windows.Application)MiraLor.MSApplication.Current).MainWindow.KeyDown -= escapeKeyDownHandler;

			DelegateAndRoutedCommandsManager.PreviewCommandExecute -= DelegateAndRoutedCommandsManager_PreviewCommandExecute;
			if (End != null)
			{
				End(null);
			}
		}

		/// <summary>
		/// An empty CursorName falls back to the arrow. Otherwise the cursor comes from
		/// EnsureCursor, with _cursor passed by reference.
		/// </summary>
		public virtual Cursor GetCursor()
		{

			if (!string.IsNullOrEmpty(CursorName))
			{
				return CursorUtils.EnsureCursor(ref _cursor, CursorName);
			}
			return Cursors.Arrow;
		}

		/// <summary>
		/// Decides which commands may run without ending the mode. Canceling commands are checked
		/// first, so they end it even if they also match a later test. All other delegate commands,
		/// bring-into-view, header/footer opening and scrollbar commands are ignored.
		/// </summary>
		public virtual bool IsIgnoredCommand(object command)
		{
			if (IsCancelingCommand(command))
			{
				return false;
			}
			if (IsDelegateCommand(command))
			{
				return true;
			}
			if (IsRoutedCommand(command, "BringIntoViewCommand"))
			{
				return true;
			}
			if (IsRoutedCommand(command, "OpenHeaderFooter"))
			{
				return true;
			}
			if (IsScrollingCommand(command))
			{
				return true;
			}

			return false;
		}

		protected bool IsDelegateCommand(object command)
		{
			return command is DelegateCommand;
		}

		protected bool IsCancelingCommand(object command)
		{
			return command is ViewModels.Mouse.MouseCommandCancelingDelegateCommand;
		}

		protected bool IsRoutedCommand(object cmd, string routedCommandName)
		{
			var command = cmd as RoutedCommand;
			if (command == null)
			{
				return false;
			}
			return command.Name.Equals(routedCommandName);
		}

		/// <summary>
		/// Matches every routed command declared by ScrollBar, so scrolling leaves the mode active.
		/// </summary>
		private bool IsScrollingCommand(object command)
		{
			var routedCommand = command as RoutedCommand;
			return routedCommand != null && routedCommand.OwnerType == typeof(System.Windows.Controls.Primitives.ScrollBar);
		}
	}

	public class PasteFormatMouseSelectionCommand : MouseSelectionCommand
	{
		/// <summary>
		/// Text painter properties take precedence over graphic ones. With neither, CursorName
		/// stays empty and the arrow cursor is used.
		/// </summary>
		public PasteFormatMouseSelectionCommand(quarefen.wordbe.WBEWordDocument wordDoc)
		{
			_isGraphicFormatProperties = false;
			if (wordDoc.HasTextFormatPainterProperties())
			{
				CursorName = "FormatPaste.cur";
			} 
			else if (wordDoc.HasGraphicFormatPainterProperties())
			{
				CursorName = "FormatPainterShape.cur";
				_isGraphicFormatProperties = true;
			}
		}

		public override bool CanSelectGraphic
		{
			get {return true;}
		}

		/// <summary>
		/// True only when the graphic format properties chose the cursor.
		/// </summary>
		public override bool ShouldExecCommandOnGraphicSelect
		{
			get {return _isGraphicFormatProperties;}
		}

        /// <summary>
        /// Also keeps the mode alive when FormatPainter or PasteFormat themselves run.
        /// </summary>
        public override bool IsIgnoredCommand(object command)
        {
            if (base.IsIgnoredCommand(command))
            {
                return true;
            }
            if (IsRoutedCommand(command, "FormatPainter"))
            {
                return true;
            }
            if (IsRoutedCommand(command, "PasteFormat"))
            {
                return true;
            }
            return false;
        }
        private bool _isGraphicFormatProperties;
	}

	public class TextHighlightMouseSelectionCommand : MouseSelectionCommand
	{
		/// <summary>
		/// ShouldExecCommandOnGraphicSelect is always false here, unlike the paste-format command
		/// with graphic properties.
		/// </summary>
		public TextHighlightMouseSelectionCommand()
		{
			CursorName = "Highlight.cur";
		}

		public override bool CanSelectGraphic
		{
			get { return true; }
		}

		public override bool ShouldExecCommandOnGraphicSelect
		{
			get { return false; }
		}
	}
}
