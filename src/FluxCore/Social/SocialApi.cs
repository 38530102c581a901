using System;

namespace FluxCore.Social
{
    /// <summary>
    /// A sign-in service the player can connect (Facebook, Google Play): whether it is connected,
    /// whether its session must be renewed, and an event for a successful sign-in.
    /// </summary>
    public abstract class SocialApi
    {
        public event Action OnLoginSuccess;

        public abstract SocialTypes.VendorType Vendor { get; }

        public abstract bool IsActive { get; }

        /// <summary>True when the service has a session that must be renewed; services without sessions never do.</summary>
        public virtual bool isReconnectNeeded
        {
            get { return false; }
        }
    }
}
