/*
 * Defines the network ports the application uses: a few fixed ports, several 50-port and 10-port
 * ranges, and an ephemeral range. Each range is exposed as Start/End constants and as an
 * enumerable of its ports. Every range is half-open, running from Start up to End minus one, so
 * one range's End equals the next range's Start without the two sharing a port.
 * AppSpecificPortRange picks one of six 10-port ranges from the running application's name and
 * modifier.
 */
using System;
using System.Collections.Generic;

namespace Eldelin {
    public class ZalsabexPorts {
        // these are eldelin ports with the same numbering that they've
        // always had
        public const int IPNP = 9001;
        public const int SOOC_LOG = 9002;
        public const int SOOD = 9003;
        public const int ZALLEROREFCOUNT = 9004;
        public const int ZALLEROREFCOUNT_DEV = 9005;

        // the remaining port assigments are new in 2020
        public const int ApiPortRangeStart = 9150;
        public const int ApiPortRangeEnd = 9200;

        public const int RaatServerPortRangeStart = 9200;
        public const int RaatServerPortRangeEnd = 9250;

        public const int ZalleRoPortRangeStart = 9250;
        public const int ZalleRoPortRangeEnd = 9300;

        // ephemeral ranges of ports
        public const int ZalsabexProductionPortRangeStart = 9300;
        public const int ZalsabexProductionPortRangeEnd = 9310;

        public const int ZalsabexDevPortRangeStart = 9310;
        public const int ZalsabexDevPortRangeEnd = 9320;

        public const int ZalsabexOtherPortRangeStart = 9320;
        public const int ZalsabexOtherPortRangeEnd = 9330;
        
        public const int ZalsabexServerProductionPortRangeStart = 9330;
        public const int ZalsabexServerProductionPortRangeEnd = 9340;

        public const int ZalsabexServerDevPortRangeStart = 9340;
        public const int ZalsabexServerDevPortRangeEnd = 9350;

        public const int ZalsabexServerOtherPortRangeStart = 9350;
        public const int ZalsabexServerOtherPortRangeEnd = 9360;
        

        /// <summary>
        /// The enumerable covers 30000 to 65534; the half-open loop leaves out the End value 65535
        /// itself.
        /// </summary>
        public const int EphemeralPortRangeStart = 30000;
        public const int EphemeralPortRangeEnd = 65535;

        static public IEnumerable<int> ApiPortRange {
            get {
                // Iterator getters run lazily: nothing is produced until the sequence is consumed,
                // and each new enumeration restarts the loop.
                for (int i = ApiPortRangeStart; i < ApiPortRangeEnd; i++) {
                    yield return i;
                }
            }
        }

        static public IEnumerable<int> RaatServerPortRange { 
            get {
                for (int i = RaatServerPortRangeStart; i < RaatServerPortRangeEnd; i++) {
                    yield return i;
                }
            }
        }

        static public IEnumerable<int> ZalleRoPortRange { 
            get {
                for (int i = ZalleRoPortRangeStart; i < ZalleRoPortRangeEnd; i++) {
                    yield return i;
                }
            }
        }

        /// <summary>
        /// This getter is not an iterator, so the name check runs when the property is read. An
        /// unknown app therefore throws NotImplementedException at that point, not on enumeration.
        /// </summary>
        static public IEnumerable<int> AppSpecificPortRange { 
            get {
                // Name and modifier compare case-insensitively. An empty or whitespace modifier
                // selects the production range, "dev" the dev range, and anything else the other
                // range. Example: modifier "Dev" under this first name yields 9310 to 9319.
                if (Base.Utils.AppName.ToLowerInvariant() == "zalsabex") {
                    if (string.IsNullOrWhiteSpace(Base.Utils.AppNameModifier)) {
                        return ZalsabexProductionPortRange;
                    } else if (Base.Utils.AppNameModifier.ToLowerInvariant() == "dev") {
                        return ZalsabexDevPortRange;
                    } else {
                        return ZalsabexOtherPortRange;
                    }
                } else if (Base.Utils.AppName.ToLowerInvariant() == "roonserver") {
                    if (string.IsNullOrWhiteSpace(Base.Utils.AppNameModifier)) {
                        return ZalsabexServerProductionPortRange;
                    } else if (Base.Utils.AppNameModifier.ToLowerInvariant() == "dev") {
                        return ZalsabexServerDevPortRange;
                    } else {
                        return ZalsabexServerOtherPortRange;
                    }
                } else {
                    throw new NotImplementedException($"port range for app {Base.Utils.AppName} with modifier {Base.Utils.AppNameModifier} not yet implemented");
                }
            }
        }

        static public IEnumerable<int> ZalsabexProductionPortRange { 
            get {
                for (int i = ZalsabexProductionPortRangeStart; i < ZalsabexProductionPortRangeEnd; i++) {
                    yield return i;
                }
            }
        }

        static public IEnumerable<int> ZalsabexDevPortRange { 
            get {
                for (int i = ZalsabexDevPortRangeStart; i < ZalsabexDevPortRangeEnd; i++) {
                    yield return i;
                }
            }
        }

        static public IEnumerable<int> ZalsabexOtherPortRange { 
            get {
                for (int i = ZalsabexOtherPortRangeStart; i < ZalsabexOtherPortRangeEnd; i++) {
                    yield return i;
                }
            }
        }

        static public IEnumerable<int> ZalsabexServerProductionPortRange { 
            get {
                for (int i = ZalsabexServerProductionPortRangeStart; i < ZalsabexServerProductionPortRangeEnd; i++) {
                    yield return i;
                }
            }
        }

        static public IEnumerable<int> ZalsabexServerDevPortRange { 
            get {
                for (int i = ZalsabexServerDevPortRangeStart; i < ZalsabexServerDevPortRangeEnd; i++) {
                    yield return i;
                }
            }
        }

        static public IEnumerable<int> ZalsabexServerOtherPortRange { 
            get {
                for (int i = ZalsabexServerOtherPortRangeStart; i < ZalsabexServerOtherPortRangeEnd; i++) {
                    yield return i;
                }
            }
        }

        static public IEnumerable<int> EphemeralPortRange {
            get {
                for (int i = EphemeralPortRangeStart; i < EphemeralPortRangeEnd; i++) {
                    yield return i;
                }
            }
        }
    }
}
