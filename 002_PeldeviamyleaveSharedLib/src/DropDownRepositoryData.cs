/*
 * Supplies the fixed option lists for the leave pickers as dictionaries from display text to a
 * code string. Each method builds a new dictionary on every call, so a caller may change the one
 * it gets without affecting later calls.
 */
using System.Collections.Generic;

namespace Peldevia.myleave.SharedLib
{

	public static class DropDownRepositoryData
	{
		/// <summary>
		/// Values are either one code or two codes joined by an underscore, such as "26113_25857";
		/// splitting on '_' gives one or two parts depending on the entry.
		/// </summary>
		public static Dictionary<string, string> GetListOfLeaveFor()
		{
			return new Dictionary<string, string>()
		{
			{ "Your own medical condition (not pregnancy)", "26113_25857" },
			{ "Your Pregnancy", "26113_25858" },
			{ "Bonding with Newborn", "26115_25859" },
			{ "Care of Spouse", "26114_25857" },
			{ "Care of Child under 18", "26116_25857" },
			{ "Care of Parents", "26119_25857" },
			{ "Personal Leave of Absence", "4" },
			{ "Ancilliary Leaves", "45" },
			{ "Other", "0" }
		};
		}

		/// <summary>
		/// Every value in this list is a single code with no underscore.
		/// </summary>
		public static Dictionary<string, string> GetListOfLeaveForOther()
		{
			return new Dictionary<string, string>()
		{
			{ "Serious Health Condition", "25857" },
			{ "Foster Care", "25860" },
			{ "Adoption", "25861" },
			{ "Home Care", "25862" },
			{ "Parental Leave", "25863" },
			{ "School Activities", "25864" },
			{ "Routine Medical/Dental", "25865" },
			{ "Exigency - Call to Duty", "25866" },
			{ "Care of Current Service Member", "25867" },
			{ "Care of Covered Veteran", "25868" },
			{ "Bereavement", "25869" },
			{ "Other", "25955" }
			};
		}

		/// <summary>
		/// Keys must stay unique: a repeated key in a collection initializer throws
		/// ArgumentException when the method runs.
		/// </summary>
		public static Dictionary<string, string> GetListOfRelation()
		{
			return new Dictionary<string, string>()
		{
			{ "Child 18 and over", "26117" },
			{ "Child 18 and over - Disabled", "26118" },
			{ "Adoptive Child", "26125" },
			{ "Foster Child", "26126" },
			{ "Legal Ward", "26135" },
			{ "Parent-In-Law", "26120" },
			{ "Step Parent", "26122" },
			{ "Foster Parent", "26123" },
			{ "In Loco Parentis", "26140" },
			{ "Family (spouse, child, parent)", "26131" },
			{ "Domestic Partner", "26121" },
			{ "Domestic Partner Child", "26136" },
			{ "Domestic Partner Parent", "26139" },
			{ "Civil Union Partner", "26132" },
			{ "Civil Union Child", "26137" },
			{ "Reciprocal Beneficiary", "26138" },
			{ "Grandparent", "26127" },
			{ "Grandparent-In-Law", "26128" },
			{ "Elderly Relative over 60", "26130" },
			{ "Grandchild", "26134" },
			{ "Sibling", "26129" },
			{ "Next of Kin", "26133" },
			{ "Other", "26211" }
		};
		}

		/// <summary>
		/// Three entries; "Other" is a key here too, but each list gives it its own code.
		/// </summary>
		public static Dictionary<string, string> GetListIntReason()
		{
			return new Dictionary<string, string>()
		{
			{ "Appointment", "38657" },
			{ "Flare-up", "38658" },
			{ "Other", "38659" }
		};
		}
	}

}
