using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A HUD counter (coins, stars, level, lives) that floating rewards fly to. Each registers itself
/// by its terminal type while it exists, so reward animations find where to fly.
/// </summary>
public class DropFloatController : MonoBehaviour
{
    public static readonly Dictionary<DropFloatTerminalType, DropFloatController> Terminals = new Dictionary<DropFloatTerminalType, DropFloatController>();

    [SerializeField] private DropFloatTerminalType TerminalType;

    private void Awake()
    {
        Terminals[TerminalType] = this;
    }

    private void OnDestroy()
    {
        if (Terminals.TryGetValue(TerminalType, out var terminal) && terminal == this)
            Terminals.Remove(TerminalType);
    }
}
