using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace FluxCore.Social
{
    /// <summary>
    /// Gives the bound sign-in service of a vendor.
    /// </summary>
    public class SocialApiManager : MonoBehaviour
    {
        [Inject] private List<SocialApi> _socialApis;

        /// <summary>The service of that vendor, or null when none is bound.</summary>
        public SocialApi getSocialApi(SocialTypes.VendorType vendor)
        {
            return _socialApis.Find(api => api.Vendor == vendor);
        }
    }
}
