/*
 * Plain data holders with no behavior. EmployeeBaseInfo carries an employee's identifiers, names
 * and employer. EmployeeInfo extends it with address and personal contact details, plus three
 * contacts (supervisor, HR representative and other), each given as an email, last name and first
 * name.
 */
using Peldevia.myleave.SharedLib.ViewModels;

namespace Peldevia.myleave.SharedLib.Services
{
    public class EmployeeBaseInfo
    {
        public int EeErXrefID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string CompanyEEID { get; set; }
        public int ERID { get; set; }
        public string EmployerShortName { get; set; }

    }
    /// <summary>
    /// Inherits every base property, so an EmployeeInfo can be passed wherever an EmployeeBaseInfo
    /// is expected.
    /// </summary>
    public class EmployeeInfo:EmployeeBaseInfo
    {

        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string PersonalEmail1 { get; set; }
        public string PersonalEmail2 { get; set; }
        public string PersonalPhoneNumber { get; set; }
        public string SupervisorEmail { get; set; }
        public string SupervisorLastName { get; set; }
        public string SupervisorFirstName { get; set; }

        public string HRRepEmail { get; set; }
        public string HRRepLastName { get; set; }
        public string HRRepFirstName { get; set; }


        public string OtherContactEmail { get; set; }
        public string OtherContactLastName { get; set; }
        public string OtherContactFirstName { get; set; }
    }
}
