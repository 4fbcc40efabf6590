using Base;
using Eldelin;

namespace Zalsabex
{
    /// <summary>Which push connection this device keeps: it is made for the device's type and id.</summary>
    public static class DeviceMap
    {
        public static void InitInstance(string type, string id, JDictionary info)
        {
            // The info dictionary is flattened into a single-line string before it reaches the
            // push connection.
            ZalsabexPush.InitInstanceInternal(type, id, info.ToOneLine());
        }
    }

    /// <summary>Handles the pushed messages every program understands: {"type":"bits_update"} refetches the feature bits.</summary>
    public static class ZalsabexPushCommonHelpers
    {
        public static void InitInstance(ZalsabexPush push)
        {
            // Each call adds another handler, so calling this twice on one push object handles
            // every message twice.
            push.Pushed += body =>
            {
                var type = body.GetOptString("type");
                Log.WriteTrace("[push] received {0}", body.ToOneLine());
                if (type == "bits_update")
                    Bits.Update().Forget();
            };
        }
    }
}
