/*
 * Declares one parameterless operation, ShowSymbolsDialog, that returns nothing.
 */
using OfficeSuite.Wpf.Controls;

namespace MiraLor
{
    public interface ISymbolService
    {
        void ShowSymbolsDialog();
    }
}
