/*
 * An asset holding spin packages, re-sorted by Order whenever the editor validates it. Ties keep
 * their existing order.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class SpinPackageCollection : ScriptableObject
{
    public List<SpinPackage> Packages;

    void OnValidate()
    {
        Packages = Packages.OrderBy(p => p.Order).ToList();
    }
}
