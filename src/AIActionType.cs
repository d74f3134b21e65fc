/// <summary>
/// Lists the AI action kinds, implicitly numbered from nothing = 0 to forceMove = 10.
/// </summary>
public enum AIActionType
{
    nothing,
    idle,
    useNeedle,
    rescue,
    poke,
    dodge,
    pickup,
    attack,
    destroy,
    patrol,
    forceMove,//被pok强迫一定方向移动
}
