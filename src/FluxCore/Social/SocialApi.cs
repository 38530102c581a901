using System;
using Zenject;

namespace FluxCore.Social
{
    /// <summary>
    /// A sign-in service the player can connect (Facebook, Google Play): whether it is connected,
    /// whether its session must be renewed, and an event for a successful sign-in.
    /// </summary>
    public abstract class SocialApi
    {
        [Inject] private VendorController _vendorController;

        public event Action OnLoginSuccess;

        public abstract SocialTypes.VendorType Vendor { get; }

        public abstract bool IsActive { get; }

        /// <summary>True when the service has a session that must be renewed; services without sessions never do.</summary>
        public virtual bool isReconnectNeeded
        {
            get { return false; }
        }

        /// <summary>Signs in through the service; a sign-in connects its account to the player and raises OnLoginSuccess.</summary>
        public void Login()
        {
            SignIn(userId =>
            {
                _vendorController.Connect(Vendor, userId);
                OnLoginSuccess?.Invoke();
            });
        }

        /// <summary>Asks the service to sign in; onSignedIn hears the account's id if it does.</summary>
        protected abstract void SignIn(Action<string> onSignedIn);
    }
}
