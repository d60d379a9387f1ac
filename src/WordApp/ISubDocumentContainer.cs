/*
 * Returns a container's page offset point for a given pages view model.
 */
using System.Windows;

using WordApp.PageView;

namespace WordApp;

public interface ISubDocumentContainer
{
    Point GetContainerPageOffsetIP(WordPagesViewModel pageModel);
}
