/// <summary>
/// Sums merge amounts into a total that Reset sets back to zero.
/// </summary>
public class OrangeEventHelper
{
    private int earned=0;
    public void Reset()
    {
        earned = 0;
    }
    public void RegisterMerge(int amount)
    {
        earned += amount;
    }
    public int GetEarnedAmount()
    {
        return earned;
    }
}
