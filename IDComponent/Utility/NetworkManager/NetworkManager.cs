// Network availability for the tray: the current state and an event when it changes (over System.Net.NetworkInformation).
using System;
using System.Net.NetworkInformation;

namespace IDComponent.Utility.NetworkManager
{
    public class NetworkConnectionStatusChangedArgs : EventArgs
    {
        public bool IsAvailable { get; private set; }

        public NetworkConnectionStatusChangedArgs(bool isAvailable)
        {
            IsAvailable = isAvailable;
        }
    }

    public static class NetworkManager
    {
        private static EventHandler<NetworkConnectionStatusChangedArgs> availabilityChanged;

        public static bool IsAvailable
        {
            get { return NetworkInterface.GetIsNetworkAvailable(); }
        }

        /// <summary>
        /// Raised when the machine gains or loses its network; a handler added twice is called once.
        /// </summary>
        public static event EventHandler<NetworkConnectionStatusChangedArgs> AvailabilityChanged
        {
            add
            {
                if (availabilityChanged == null)
                    NetworkChange.NetworkAvailabilityChanged += OnNetworkAvailabilityChanged;
                availabilityChanged -= value;
                availabilityChanged += value;
            }
            remove
            {
                availabilityChanged -= value;
            }
        }

        private static void OnNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            EventHandler<NetworkConnectionStatusChangedArgs> handler = availabilityChanged;
            if (handler != null)
                handler(null, new NetworkConnectionStatusChangedArgs(e.IsAvailable));
        }
    }
}
