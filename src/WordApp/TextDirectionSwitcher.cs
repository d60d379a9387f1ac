/*
 * Turns a lone Ctrl+Shift chord into a text-direction command: right Shift gives right-to-left and
 * left Shift gives left-to-right. The host feeds key presses to OnPreviewKeyDown and key releases
 * to OnKeyUp. Pressing any other key while the chord is held spoils it until every modifier is
 * released, and then Reset clears the state.
 */
using System;
using System.Windows;
using System.Windows.Input;
using MiraLor.Utils;

namespace WordApp
{
    public class TextDirectionSwitcher
    {
        public WordDocumentViewModel WordDocumentViewModel { get; set; }

        public ICommand RightToLeftCommand
        {
            // A command set explicitly takes priority. Otherwise each get reads the active
            // editor's paragraph command again, and the result is null if any link in that chain
            // is missing.
            get => this.rightToLeftCommand ?? this.WordDocumentViewModel?.ActiveEditingViewModel?.CurrentParagraphProperties?.ApplyRightToLeftCommand;
            set => this.rightToLeftCommand = value;
        }

        internal bool HasPressedNonModifierKey { get; private set; }

        public void Reset() => HasPressedNonModifierKey = false;

        public void OnPreviewKeyDown(Key key)
        {
            if (!key.In(Key.LeftShift, Key.RightShift, Key.LeftCtrl, Key.RightCtrl))
            {
                HasPressedNonModifierKey = true;
            }
        }

        /// <summary>
        /// Exactly one of Shift and Control must remain in modifiers. For example, releasing
        /// LeftCtrl with modifiers equal to Shift and RightShift still held gives RightToLeft; with
        /// both flags or neither, nothing changes.
        /// </summary>
        public void OnKeyUp(Key keyUp, ModifierKeys modifiers, Predicate<Key> isKeyDown)
        {
            if (!HasPressedNonModifierKey)
            {
                var textDirectionChange =
                    CheckForTextDirectionChangeOnKeyUp(keyUp, modifiers, isKeyDown);

                if (textDirectionChange is not TextDirectionChange.ShouldNotChangeTextDirection)
                {
                    if (RightToLeftCommand?.CanExecute(null) is true)
                    {
                        // The parameter is true for right-to-left and false for left-to-right.
                        RightToLeftCommand.Execute(textDirectionChange is TextDirectionChange.RightToLeft);
                    }
                }
            }

            // Once no modifier is held, the next chord starts fresh.
            if (modifiers is ModifierKeys.None)
            {
                Reset();
            }
        }

        private TextDirectionChange CheckForTextDirectionChangeOnKeyUp(Key keyUp, ModifierKeys modifiers, Predicate<Key> isKeyDown)
        {
            if (!keyUp.In(Key.LeftShift, Key.RightShift, Key.LeftCtrl, Key.RightCtrl))
                return TextDirectionChange.ShouldNotChangeTextDirection;

            if (modifiers.HasFlag(ModifierKeys.Shift) == modifiers.HasFlag(ModifierKeys.Control))
                return TextDirectionChange.ShouldNotChangeTextDirection;

            if ((keyUp == Key.RightShift) || isKeyDown(Key.RightShift))
                return TextDirectionChange.RightToLeft;

            return TextDirectionChange.LeftToRight;
        }

        public enum TextDirectionChange
        {
            RightToLeft,
            LeftToRight,
            ShouldNotChangeTextDirection
        }

        private ICommand rightToLeftCommand;
    }
}
