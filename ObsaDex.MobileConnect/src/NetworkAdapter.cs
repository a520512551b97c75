/*
 * Chooses the local IPv4 address to advertise. It only considers interfaces that are up and whose
 * first gateway is set and not 0.0.0.0. Among those it prefers a Wi-Fi address, then an Ethernet
 * address, then any other IPv4 address found. It falls back to loopback when nothing qualifies.
 * Within each category, the last address enumerated wins.
 */
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace ObsaDex.MobileConnect {
    public static class NetworkAdapter {
        public static IPAddress GetInterNetworkAddress() {
            IPAddress retAddress = IPAddress.Loopback;
            IPAddress wifiAddress = null;
            IPAddress ethernetAddress = null;

            foreach (var ni in NetworkInterface.GetAllNetworkInterfaces()) {
                var props = ni.GetIPProperties();
                if (props.GatewayAddresses.Any() && !props.GatewayAddresses.First().Address.Equals(IPAddress.Any) && ni.OperationalStatus == OperationalStatus.Up) {
                    foreach (var addr in props.UnicastAddresses) {
                        if (addr.Address.AddressFamily == AddressFamily.InterNetwork) {
                            // Recorded for every qualifying address, so it serves as the fallback
                            // when neither a Wi-Fi nor an Ethernet address is found.
                            retAddress = addr.Address;
                            if (ni.NetworkInterfaceType == NetworkInterfaceType.Wireless80211) {
                                wifiAddress = retAddress;
                            }
                            if (ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet) {
                                ethernetAddress = retAddress;
                            }
                        }
                    }
                }

            }
            // Example: if both an Ethernet and a Wi-Fi address are found, the Wi-Fi one is
            // returned even if the Ethernet interface was enumerated later.
            if (wifiAddress != null) return wifiAddress;
            if (ethernetAddress != null) return ethernetAddress; 
            return retAddress;
        }
    }
}
