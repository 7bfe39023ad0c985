/*
 * Holds the H_ address and phone fields, two P_ email fields and a job title as plain strings,
 * each null until set.
 */
namespace Peldevia.myleave.SharedLib
{
	public class EmployeeAddresDetail
	{

		public string H_Address1 { get; set; }
		public string H_Address2 { get; set; }
		public string H_City { get; set; }
		public string H_State { get; set; }
		public string H_Zip { get; set; }
		public string P_Email1 { get; set; }
		public string P_Email2 { get; set; }
		public string H_Phone { get; set; }
		public string JobTitle { get; set; }
	}
}
