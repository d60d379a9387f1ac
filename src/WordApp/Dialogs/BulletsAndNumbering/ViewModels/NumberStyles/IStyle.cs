/*
 * A style that can apply itself and compare equal to a level-definition wrapper.
 */
using System;

namespace WordApp.Dialogs.BulletsAndNumbering.ViewModels.NumberStyles;

public interface IStyle : IEquatable<NumberLevelDefinitionEditorWrapper>
{
    void Apply();
}
