/// <summary>A listener of SpinManager, told whether a spin is ready each time that changes.</summary>
public interface ISpinSubscriber : ISubscriber
{
    void OnSpinStateChange(bool state);
}
