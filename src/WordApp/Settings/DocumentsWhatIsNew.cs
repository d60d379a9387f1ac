/*
 * Requests the what's-new result for the documents section in the given language by delegating to
 * the base class's shared lookup.
 */
namespace WordApp.Settings;

using System.Threading;
using System.Threading.Tasks;
using MiraLor.NewFeatures;

public class DocumentsWhatIsNew : WhatIsNewFeatures
{
    private const string Documents = "documents";

    public override Task<WhatIsNewResult> TryGetUrl(string language, CancellationToken cancellationToken)
    {
        return this.TryGetUrlCore(Documents, language, cancellationToken);
    }
}
