using System.IO;
using UnityEngine;

namespace com.calnero.requirements
{
    /// <summary>
    /// A bundle can be downloaded only when the content holds it, so a missing bundle answers
    /// false instead of failing the download.
    /// </summary>
    public class BundleRequirementController : IRequirementController
    {
        public bool IsRequirementMet(string bundleName)
        {
            return Directory.Exists(Path.Combine(Application.dataPath, "AssetBundles", bundleName));
        }
    }
}
