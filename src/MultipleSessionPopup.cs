/// <summary>
/// Clicking outside this popup quits the game instead of closing the popup.
/// </summary>
public class MultipleSessionPopup : BasePopup
{
    public override void OnOutsideClick()
    {
        QuitHelper.QuitGame();
    }
}
