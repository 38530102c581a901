using System;
using System.Collections.Generic;

namespace FluxCore.Social
{
    /// <summary>
    /// The game's side of connecting a sign-in vendor: asks the player whether to keep this
    /// device's progress (true) or that of the vendor account's player, or to cancel.
    /// </summary>
    public interface IVendorHandler
    {
        void SelectData(SocialTypes.VendorType vendor, Dictionary<string, SerializableData> local, Dictionary<string, SerializableData> remote,
            SelectionPopUpTypes type, Action<bool> choose, Action cancel);
    }
}
