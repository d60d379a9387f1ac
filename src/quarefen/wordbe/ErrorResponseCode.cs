/*
 * Collaboration error response codes starting at 1, so 0 names no member.
 */
namespace quarefen.wordbe;

public enum ErrorResponseCode
{
    badFormedRequest = 1,
    noCollaborationOnThisVersion = 2,
    noCollaborationOnThisFile = 3,
    documentDeletedOnServer = 4,
    versionGeneratorFailing = 5,
}
