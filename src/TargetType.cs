/// <summary>
/// normal is the plain target; the others are the bonus and malus targets.
/// </summary>
public enum TargetType
{
    normal,
    TimeTarget,
    ScaleTarget,
    ScoreTarget,
    FreezeTarget,
    StopTimeTarget,
    SlowCamTarget,
    IncreaseItemMove,
    Surchauffe,
    ScaleDownTarget,
    LoseTimeTarget
}
