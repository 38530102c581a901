/// <summary>
/// An owner of time entries in TimeManager, told when one of its entries ends. callTimes is how
/// many periods of a repeating entry ended since it was last told.
/// </summary>
public interface ITimeRegister
{
    void onTimeFinish(string subscribeKey, int callTimes = 1);
}
