/*
 * Converts a Version into a JSON dictionary of its machine value, branch and display value; a null
 * Version gives null instead of throwing.
 */
using Base;

namespace Eldelin
{
    public static class Extensions
    {
        public static JDictionary ToJson(this Version version)
        {
            if (version == null)
                return null;

            JDictionary r = new JDictionary();
            r["machine_value"] = version.MachineValue;
            r["branch"] = version.Branch;
            r["display_value"] = version.DisplayValue;
            return r;
        }
    }
}
