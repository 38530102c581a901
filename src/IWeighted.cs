/// <summary>
/// An entry picked at random in proportion to its weight.
/// </summary>
public interface IWeighted
{
    int GetWeight();
}
