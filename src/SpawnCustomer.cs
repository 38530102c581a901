/*
 * Force-spawns a customer group and completes immediately; the normal path simply reuses the
 * instant one.
 */
using Zenject;

public class SpawnCustomer : CutsceneCommand
{
    #region Di

    [Inject] private CustomerManager _customerManager;

    #endregion

    public override void Execute()
    {
        ExecuteInstant();
    }

    public override void ExecuteInstant()
    {
        _customerManager.ForceSpawnCustomerGroup(true);
        Complete();
    }
}
