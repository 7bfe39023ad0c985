/*
 * Carries one employee record as a flat set of nullable properties, so a field left unset stays
 * null instead of taking 0, false or a minimum date. Besides identity and hire and termination
 * dates, it holds work contact details, job and organisation data, pay and hours figures, and
 * supervisor, HR and other contact details. It also holds load flags and audit fields. It has no
 * behaviour: callers read and set its properties directly.
 */
using System;
namespace Peldevia.myleave.SharedLib
{
	#region Employee
	public class Employee
	{
		/// <summary>
		/// Three nullable int ids; a null here is distinct from an id of 0.
		/// </summary>
		public int? EeErXrefId { get; set; }
		public int? EeId { get; set; }
		public int? ErId { get; set; }
		public string EELastName { get; set; }
		public string EEFirstName { get; set; }
		public string EeSsn { get; set; }
		public string CompanyEeId { get; set; }
		public DateTime? HireDate { get; set; }
		public DateTime? AdjHireDate { get; set; }
		public DateTime? RehireDate { get; set; }
		public DateTime? TermDate { get; set; }
		/// <summary>
		/// A nullable bool, so it has three states: true, false and null.
		/// </summary>
		public bool? IsSupervisor { get; set; }
		public string WAddress1 { get; set; }
		public string WAddress2 { get; set; }
		public string WCity { get; set; }
		public int? WorkStateId { get; set; }
		public string WZip { get; set; }
		public string WAddressOther { get; set; }
		public string WCountry { get; set; }
		public string WPhone { get; set; }
		public string WPhoneExt { get; set; }
		public string WFax { get; set; }
		public string WEmail { get; set; }
		public string JobTitle { get; set; }
		public string JobCode { get; set; }
		public string JobClassification { get; set; }
		public string EEOCCode { get; set; }
		public string ExemptStatus { get; set; }
		public string EmploymentStatus { get; set; }
		public string UnionIndicator { get; set; }
		public string UnionCode { get; set; }
		public string FTPTIndicator { get; set; }
		public decimal? FTEValue { get; set; }
		public bool? KeyEmployeeFlag { get; set; }
		/// <summary>
		/// Organisation fields come in pairs of a text value and a nullable int id, such as
		/// Department with DepartmentId. The two are separate properties and nothing here keeps
		/// them in step.
		/// </summary>
		public string Department { get; set; }
		public int? DepartmentId { get; set; }
		public string Division { get; set; }
		public int? DivisionId { get; set; }
		public string Location { get; set; }
		public int? LocationId { get; set; }
		public string BuildingCode { get; set; }
		public int? BuildingCodeId { get; set; }
		public string GLCompanyCode { get; set; }
		public int? GLCompanyCodeId { get; set; }
		public string CostCenter { get; set; }
		public int? CostCenterId { get; set; }
		public string OrgLevel1 { get; set; }
		public int? OrgLevel1Id { get; set; }
		public string OrgLevel2 { get; set; }
		public int? OrgLevel2Id { get; set; }
		public string OrgLevel3 { get; set; }
		public int? OrgLevel3Id { get; set; }
		/// <summary>
		/// Decimals rather than doubles, so amounts such as 1234.56 are held exactly in base ten.
		/// </summary>
		public decimal? PayRate { get; set; }
		public decimal? AnnualSalary { get; set; }
		public decimal? AnnualBenefitsBaseSalary { get; set; }
		public decimal? HrsWorkedPast12Mo { get; set; }
		public decimal? HrsWorkedPastForState { get; set; }
		public DateTime? LastPayrollCycleEnd { get; set; }
		public string LastPayrollCycleNum { get; set; }
		public bool? GroupHealthBenFlag { get; set; }
		public bool? OtherBenFlag { get; set; }
		public string SupLastName { get; set; }
		public string SupFirstName { get; set; }
		public string SupAddress1 { get; set; }
		public string SupAddress2 { get; set; }
		public string SupCity { get; set; }
		public string SupState { get; set; }
		public string SupZip { get; set; }
		public string SupPhone { get; set; }
		public string SupPhoneExt { get; set; }
		public string SupFax { get; set; }
		public string SupEmail { get; set; }
		public string HRRepLastName { get; set; }
		public string HRRepFirstName { get; set; }
		public string HRRepAddress1 { get; set; }
		public string HRRepAddress2 { get; set; }
		public string HRRepCity { get; set; }
		public string HRRepState { get; set; }
		public string HRRepZip { get; set; }
		public string HRRepPhone { get; set; }
		public string HRRepPhoneExt { get; set; }
		public string HRRepFax { get; set; }
		public string HRRepEmail { get; set; }
		public string OtherRepLastName { get; set; }
		public string OtherRepFirstName { get; set; }
		public string OtherRepEmail { get; set; }
		public bool? ExternalLoadFlag { get; set; }
		public DateTime? ExternalLoadDate { get; set; }
		public bool? LockExternalLoadFlag { get; set; }
		public bool? RunOffFlag { get; set; }
		public int? AccessEntityId { get; set; }
		public string WorkListTagInfo1 { get; set; }
		public string WorkListTagInfo2 { get; set; }
		public string DisabilityPlanCode { get; set; }
		/// <summary>
		/// Audit fields: the user id and time of creation, then of the last update; all four may be
		/// null.
		/// </summary>
		public int? CreateByUsersId { get; set; }
		public DateTime? CreateDate { get; set; }
		public int? UpdateByUsersId { get; set; }
		public DateTime? UpdateDate { get; set; }
		/// <summary>
		/// DeletedFlag and IsFlightCrew are byte?, unlike the bool? flags above, so they carry a
		/// number from 0 to 255 or null rather than true or false.
		/// </summary>
		public byte? DeletedFlag { get; set; }
		public string PayGroupCode { get; set; }
		public string HourlySalaried { get; set; }
		public string ShiftCode { get; set; }
		/// <summary>
		/// A byte, so it holds a small number from 0 to 255, or null.
		/// </summary>
		public byte? CountingMethodPref { get; set; }
		public string AlternatePhone { get; set; }
		public DateTime? OrgHireDate { get; set; }
		public byte? IsFlightCrew { get; set; }
		public decimal? FlightGuaranteedMonthlyHrs12Mo { get; set; }
	}
	#endregion
}
