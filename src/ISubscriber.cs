/// <summary>A listener that a manager hooks up to its own events through AddDelegate.</summary>
public interface ISubscriber
{
}
