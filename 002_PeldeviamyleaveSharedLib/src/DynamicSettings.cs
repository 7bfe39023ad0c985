/*
 * Holds a flat set of settings that switch leave features on or off and supply their labels,
 * descriptions and instruction text. No logic lives here. Any property that is not set keeps its
 * type's default, so ints read 0, bools false and strings null. The ADDNEW_* and EXTEND_* groups
 * mirror each other in steps numbered 1 to 4. Each step has a label and a description. Steps 2 and
 * 3 also have option flags.
 */
namespace Peldevia.myleave.SharedLib
{
    public class DynamicSettings
    {
        /// <summary>
        /// Typed as int, not bool, like MyLeaveMultiLevelEnabled below; unset it reads 0.
        /// </summary>
        public int MYLEAVE { get; set; }
        public int MyLeaveMultiLevelEnabled { get; set; }
        public bool MYLEAVE_REGISTRATION_EMPLOYEE_ENABLED { get; set; }
        public bool MYLEAVE_REGISTRATION_SUPERVISOR_ENABLED { get; set; }
        /// <summary>
        /// Both limits are ints and read 0 when unset, which a reader cannot tell apart from an
        /// explicit 0.
        /// </summary>
        public int MYLEAVE_REQUEST_NUM_DATE_LIMIT_BACK { get; set; }
        public int MYLEAVE_REQUEST_NUM_DATE_LIMIT_FORWARD { get; set; }
        public bool MYLEAVE_CHANGE_REQUEST { get; set; }
        public string MYLEAVE_CHANGE_REQUEST_INSTRUCTION { get; set; }
        public bool SUPDSN_ENABLED { get; set; }
        public string SUPDSN_LABEL { get; set; }
        public bool RTW_ENABLED { get; set; }
        public string RTW_LABEL { get; set; }
        public string RTW_Instruction { get; set; }
        public bool EXTDOC_ENABLED { get; set; }
        public string EXTDOC_LABEL { get; set; }
        public bool FILEDOC_ENABLED { get; set; }
        public string FILEDOC_LABEL { get; set; }
        /// <summary>
        /// Unlike the bool *_ENABLED flags, ADDNEW_ENABLED and EXTEND_ENABLED are strings. They
        /// hold whatever text was supplied rather than true or false, and are null when unset.
        /// </summary>
        public string ADDNEW_ENABLED { get; set; }
        public string ADDNEW_LABEL { get; set; }
        public string EXTEND_ENABLED { get; set; }
        public string EXTEND_LABEL { get; set; }
        public string ADDNEW_1_DESC { get; set; }
        public string ADDNEW_1_LABEL { get; set; }
        /// <summary>
        /// Also a string, as is EXTEND_1_RELATEDTO_ENABLED.
        /// </summary>
        public string ADDNEW_1_RELATEDTO_ENABLED { get; set; }
        public string ADDNEW_2_DESC { get; set; }
        /// <summary>
        /// Each step-2 flag sits beside its label string, such as ADDNEW_2_CONTINUOUS_ENABLED with
        /// ADDNEW_2_CONTINUOUSLABEL; the same set appears under EXTEND_2.
        /// </summary>
        public bool ADDNEW_2_CONTINUOUS_ENABLED { get; set; }
        public string ADDNEW_2_CONTINUOUSLABEL { get; set; }
        public bool ADDNEW_2_DATEUNKNOWN_ENABLED { get; set; }
        public string ADDNEW_2_DATEUNKNOWNLABEL { get; set; }
        public bool ADDNEW_2_INTERMITTENT_ENABLED { get; set; }
        public string ADDNEW_2_INTERMITTENTLABEL { get; set; }
        public string ADDNEW_2_LABEL { get; set; }
        public bool ADDNEW_2_PAYTYPE_ENABLED { get; set; }
        public string ADDNEW_2_PAYTYPELABEL { get; set; }
        public bool ADDNEW_2_WORKSCHEDULEENABLED { get; set; }
        public string ADDNEW_3_DESC { get; set; }
        public bool ADDNEW_3_CUSTOMFIELDSENABLED { get; set; }
        public bool ADDNEW_3_EDITABLE { get; set; }
        public string ADDNEW_3_LABEL { get; set; }
        public string ADDNEW_4_DESC { get; set; }
        public string ADDNEW_4_LABEL { get; set; }
        public string EXTEND_1_DESC { get; set; }
        public string EXTEND_1_LABEL { get; set; }
        public string EXTEND_1_RELATEDTO_ENABLED { get; set; }
        public string EXTEND_2_DESC { get; set; }
        public string EXTEND_2_LABEL { get; set; }
        public bool EXTEND_2_CONTINUOUS_ENABLED { get; set; }
        public string EXTEND_2_CONTINUOUSLABEL { get; set; }
        public bool EXTEND_2_DATEUNKNOWN_ENABLED { get; set; }
        public string EXTEND_2_DATEUNKNOWNLABEL { get; set; }
        public bool EXTEND_2_INTERMITTENT_ENABLED { get; set; }
        public string EXTEND_2_INTERMITTENTLABEL { get; set; }
        public bool EXTEND_2_PAYTYPE_ENABLED { get; set; }
        public string EXTEND_2_PAYTYPELABEL { get; set; }
        public bool EXTEND_2_WORKSCHEDULEENABLED { get; set; }
        public string EXTEND_3_DESC { get; set; }
        public bool EXTEND_3_CUSTOMFIELDSENABLED { get; set; }
        public string EXTEND_3_LABEL { get; set; }
        public bool EXTEND_3_EDITABLE { get; set; }
        public string EXTEND_4_DESC { get; set; }
        public string EXTEND_4_LABEL { get; set; }
        public bool HOME_PAGE_DISCLAIMER_ENABLED { get; set; }
        public string HOME_PAGE_DISCLAIMER_DESC { get; set; }
        public string SUPDSN_MAIN_DESC { get; set; }
        public bool SUPDSN_INCLUDESUP { get; set; }
        public string DURATION_UNIT { get; set; }
        public bool DASHBOARD_SHOW_CERT_DATES { get; set; }
        public string COMMUNICATION { get; set; }
        /// <summary>
        /// An int, unlike the neighbouring bools and strings; unset it reads 0.
        /// </summary>
        public int MINUTESINCREMENT { get; set; }
        public bool EMPLOYEE_INFO { get; set; }
    }
}
