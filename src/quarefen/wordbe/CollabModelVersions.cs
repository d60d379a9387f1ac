/*
 * Collaboration model versions; LATEST is an alias equal to CHECKBOXES_ADDED, which is 1.
 */
namespace quarefen.wordbe;

public enum CollabModelVersions
{
    ZERO = 0,
    CHECKBOXES_ADDED = 1,
    LATEST = CHECKBOXES_ADDED,
}
