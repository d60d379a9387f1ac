/*
 * Bit flags saying when a command may run: read-only, during loading, or in print preview;
 * composite members OR these bits together.
 */
using System;

namespace WordApp;

[Flags]
public enum CommandTypeFlags
{
    ChangeCommand = 0,
    ReadCommand = 1,
    CanExecuteWhenLoading = 2,
    CanExecuteInPrintPreview = 4,
    LoadingCommand = ReadCommand | CanExecuteWhenLoading,
    ChangeInPrintPreviewCommand = CanExecuteInPrintPreview,
    AnyCommand = ReadCommand | CanExecuteWhenLoading | CanExecuteInPrintPreview,
}
