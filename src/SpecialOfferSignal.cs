/// <summary>
/// Fired when a special offer starts or ends.
/// </summary>
public class SpecialOfferSignal
{
    public SpecialOffer SpecialOffer;
    public bool IsStarted;

    public SpecialOfferSignal(SpecialOffer specialOffer, bool isStarted)
    {
        SpecialOffer = specialOffer;
        IsStarted = isStarted;
    }
}
