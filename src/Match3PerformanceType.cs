/// <summary>
/// Enumeration that defines all the different match3 Results 
/// </summary>
public enum Match3PerformanceType
{
    None        =0,
    Win         =1,
    EasyWin     =2,
    LastMoveWin =3,

    /// <summary>
    /// Losses are negative and wins are 1 to 3; Quit stands apart at 10.
    /// </summary>
    Lose        =-1,
    LosesInRow  =-2,

    Quit        =10
}
