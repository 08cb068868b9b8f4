/// <summary>
/// Saved missions store the number, and GetRandomMission casts Random.Range(0, 10), so the order
/// must not change.
/// </summary>
public enum MissionType
{
    HoldXseconds,
    FinishWithXaccuracy,
    FlyXmetter,
    FlyXmetterInSingleGame,
    ShootXtarget,
    ShootXtargetInSingleGame,
    ShootXbonusTarget,
    ShootXmalusTarget,
    GetXscore,
    GetXscoreInFiveGame
}
