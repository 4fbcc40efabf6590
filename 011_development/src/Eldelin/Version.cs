/*
 * Holds a build version as an integer machine value, a free-form display string and a branch. It
 * can be written as newline-separated text or as JSON, and versions sort by branch first and then
 * by machine value.
 */
using System;
using System.Text;
using Base;
using Eldelin.JSONExtensions;

namespace Eldelin
{
public class Version : IComparable<Version>
{
	// The value we use for machine formats. Must be an integer.
	public int MachineValue { get; private set; }

	public string Branch { get; private set; }
	
	// The value we present to users. Can be anything.
	public string DisplayValue { get; private set; }
	
	public Version(int machinevalue, string displayvalue, string branch) 
	{ 
		MachineValue = machinevalue; 
		// Both strings are trimmed, so a null displayvalue or branch throws; Deserialize and
		// FromJSON catch this and return null.
		DisplayValue = displayvalue.Trim(); 
		Branch = branch.Trim();
	}

	public override string ToString() { return DisplayValue; }

	public static implicit operator string(Version o) { return o.DisplayValue; }

	public string Serialize(char sep = '\n')
	{
		return MachineValue.ToString() +
			   sep + 
			   DisplayValue + 
			   sep + 
			   Branch;		
	}
	
	public static Version Deserialize(string str)
	{
		try {
			// The text is split only on '\n', so text written with another separator fails and
			// returns null. For example, "42\nv4.2\nmain" gives 42, "v4.2" and "main"; any parts
			// after the third are ignored.
			string[] bits = str.Split(new char[] { '\n' });
			return new Version(Convert.ToInt32(bits[0]), bits[1], bits[2]);
		}
		catch (Exception ex) { Debug.WriteWarning(ex.ToString()); }
		return null;
	}
	
	public static Version FromJSON(JDictionary j)
	{
		try { return new Version(j.GetInt("machine_value"), j.GetString("display_value"), j.GetString("branch")); }
		catch (Exception ex) { Debug.WriteWarning(ex.ToString()); }
		return null;
	}
	
	public JDictionary ToJSON()
	{
		JDictionary j = new JDictionary();
		j.Add("machine_value", MachineValue);
		j.Add("display_value", DisplayValue);
		j.Add("branch", Branch);
		return j;
	}
		
	public int CompareTo(Version other)
	{
		// The branch decides first, so branch "a" with value 10 sorts before branch "b" with value
		// 1; MachineValue only orders versions within one branch.
		int branchsort = Branch.CompareTo(other.Branch);
		if (branchsort == 0) {
			return MachineValue.CompareTo(other.MachineValue);
		}
		return branchsort;
	}
}

}
