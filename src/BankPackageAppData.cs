/// <summary>
/// Holds a package's badge flags, icon sprite name and title as plain public fields.
/// </summary>
public class BankPackageAppData
{
    public bool BestPrice;
    public bool MostPopular;
    public string SpriteName;
    public string Title;
}
