/*
 * Exposes three buttons that act through the injected CustomerManager: spawning a customer group
 * at once, with the flag choosing a seated group, or calling DebugDestroyAllCustomers. Applying
 * does nothing.
 */
using Zenject;
using com.calnero.managers.cheatManager;

public class CheatCustomer : BaseCheat
{
    [Inject] private CustomerManager _customerManager;

    public override void Prepare()
    {
        CheatArgumentHelper.SetButtonArgument(this, "Force Spawn CustomerGroup", () => { _customerManager.ForceSpawnCustomerGroup(false); });
        CheatArgumentHelper.SetButtonArgument(this, "Force Spawn Sitting CustomerGroup", () => { _customerManager.ForceSpawnCustomerGroup(true); });
        CheatArgumentHelper.SetButtonArgument(this, "Destroy All Customers", () => { _customerManager.DebugDestroyAllCustomers(); });
    }

    public override void ApplyCheat()
    {
    }
}
