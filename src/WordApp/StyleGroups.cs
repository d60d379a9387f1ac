/*
 * Style list filters: AllStyles, InUse, CurrentDocument or BuildIn.
 */
namespace WordApp;

public enum StyleGroups
{
    AllStyles,
    InUse,
    CurrentDocument,
    BuildIn,
}
