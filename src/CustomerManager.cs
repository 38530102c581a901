using com.calnero.puzzlecafe;
using UnityEngine;
using Zenject;

/// <summary>
/// Spawns the café's customers in groups at a spawn point, each group under its own object, and
/// removes them when they leave.
/// </summary>
public class CustomerManager : MonoBehaviour
{
    [Inject] private CharacterManager _characterManager;
    [Inject] private SeatingManager _seatingManager;
    [Inject] private CustomerGroupManager _customerGroupManager;
    [Inject] private LocatorLoader _locatorLoader;

    private bool _isPaused;
    private int _spawnedCount;

    public bool IsPaused()
    {
        return _isPaused;
    }

    public void Pause()
    {
        _isPaused = true;
    }

    /// <summary>
    /// Sends a group to a free table now, walking in or, with startSitting, already in their seats.
    /// Nobody comes while every table is taken.
    /// </summary>
    public void ForceSpawnCustomerGroup(bool startSitting)
    {
        var table = _seatingManager.GetFreeTable();
        if (table == null)
            return;

        var group = new GameObject("CustomerGroup").transform;
        var spawn = _locatorLoader.GetLocatorGroupList(1, LocatorTypeDefinitions.LocatorGroupTypes.AISpawnLocators).GetRandomElement();
        foreach (var templateName in _customerGroupManager.FormGroup(table.SeatCount))
        {
            var customer = _characterManager.CreateCharacter(templateName + "_" + ++_spawnedCount, templateName);
            customer.transform.SetParent(group);
            customer.SetPosition(spawn.transform.position);
            customer.GetComponent<CustomerAI>().Init(startSitting, table);
        }
    }

    /// <summary>
    /// Removes every customer at once, with their groups.
    /// </summary>
    public void DebugDestroyAllCustomers()
    {
        foreach (var customer in FindObjectsOfType<CustomerAI>())
        {
            _characterManager.DestroyCharacter(customer.name);
            Destroy(customer.transform.parent.gameObject);
        }
    }

    /// <summary>
    /// Removes the customer, and its group with the last of them.
    /// </summary>
    public void DestroyCustomer(Character customer)
    {
        var group = customer.transform.parent;
        _characterManager.DestroyCharacter(customer.name);
        if (group.childCount == 1)
            Destroy(group.gameObject);
    }
}
