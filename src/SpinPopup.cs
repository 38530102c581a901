/// <summary>
/// The spin wheel's window; the jackpot popup hides it while the jackpot shows.
/// </summary>
public class SpinPopup : BasePopup
{
}
