namespace quarefen.wordbe;

/// <summary>
/// List preview kinds, from a single square bullet to every level of a list.
/// </summary>
public enum ListPreviewType
{
    singleSquareBullet,
    firstThreeValuesOfLevel,
    wideBulletWithLine,
    firstThreeLevelsOfList,
    allLevelsOfList,
    firstThreeValuesOfLevelWide,
    wideBulletWithActiveLines,
    multiLevelListWideBulletWithLine,
    multiLevelListWideBulletWithActiveLines,
}
