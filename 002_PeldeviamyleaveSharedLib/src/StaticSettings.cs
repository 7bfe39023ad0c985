/*
 * Holds a large set of named values as public auto-properties with both getter and setter, and
 * nothing else: no constructor body, no methods, no field initializers and no validation. Values
 * get in only by assignment from outside, for example through an object initializer, and get out
 * only by reading a property. No property reads or writes another, so the order in which they are
 * set doesn't matter. Until assigned, every string property reads as null, every int and short as
 * 0, and every bool as false. Each property is typed string, int, short or bool, so callers must
 * convert wherever a value is needed as another type.
 */
namespace Peldevia.myleave.SharedLib
{
    /// <summary>
    /// An ordinary instance class, so each instance keeps its own copy of every value, and changing
    /// one instance leaves the others as they were. It is not sealed, and its only constructor is
    /// the implicit public parameterless one.
    /// </summary>
    public class StaticSettings
    {
        /// <summary>
        /// Both are strings and start as null. Calling a string method such as Trim on them before
        /// they are set throws NullReferenceException, while comparing them with == simply yields
        /// false against any non-null text.
        /// </summary>
        public string APPTITLE { get; set; }
        public string APPMODE { get; set; }

        /// <summary>
        /// These text properties are separate from each other. The two lines below are interleaved
        /// with them, so a BY_EE and BY_SUP pair does not always sit next to each other in the
        /// declaration order.
        /// </summary>
        public string ADDNEW_SELF_SHC_TEXT_BY_EE { get; set; }
        public string ADDNEW_SELF_SHC_TEXT_BY_SUP { get; set; }
        public string ADDNEW_SELF_PREG_TEXT_BY_EE { get; set; }
        /// <summary>
        /// Both upload limits are strings, not numbers, so any arithmetic first needs parsing. For
        /// example, int.Parse("1x") throws FormatException, and int.TryParse returns false and sets
        /// its output to 0. A value above 2147483647 makes int.Parse throw OverflowException, so
        /// such a value would have to be parsed as long.
        /// </summary>
        public string MAX_FILE_UPLOAD_SIZE { get; set; }
        public string MAX_FILE_UPLOAD_TOTAL_SIZE { get; set; }
        public string ADDNEW_SELF_PREG_TEXT_BY_SUP { get; set; }

        /// <summary>
        /// Every ASV_ property is a string, including those whose names end in ID, FLAG, FILTER or
        /// COUNT. Reading one as a number means parsing it, and int.Parse of an unset (null) value
        /// throws ArgumentNullException.
        /// </summary>
        public string ASV_TID { get; set; }
        public string ASV_MEDINFOVIEWFLAG { get; set; }
        public string ASV_ADDNEW_ACCOUNTTYPEID { get; set; }
        public string ASV_ADDNEW_UNAVAILABLEDATESACCOUNTTYPEID { get; set; }
        /// <summary>
        /// Flag-named strings are not bools. bool.Parse accepts only "True" or "False", ignoring
        /// case and surrounding whitespace, and throws FormatException for text such as "Y" or "1",
        /// so the comparison a caller uses has to match whatever text is actually stored.
        /// </summary>
        public string ASV_ADDNEW_ELIGFLAG { get; set; }
        public string ASV_ADDNEW_LVREVIEWID { get; set; }
        public string ASV_ADDNEW_UNAVAILABLEDATESLVREVIEWID { get; set; }
        public string ASV_ACCTBAL_FILTER { get; set; }
        public string ASV_LV_FILTER { get; set; }
        public string ASV_LV_OPEN_ALL_FILTER { get; set; }
        public string ASV_ACCTBAL_VIEWTYPE { get; set; }
        public string ASV_COPYLEAVEFLAG { get; set; }
        public string ASV_ROLLINGFORWARD_RECOUNTFLAG { get; set; }
        public string ASV_WEBINTAKE_DISABLE_SUBMIT { get; set; }
        public string ASV_WORKLIST_TASKS_EXPAND { get; set; }
        public string ASV_WORKLIST_OPTION { get; set; }
        public string ASV_WORKLIST_STATE { get; set; }
        /// <summary>
        /// A count held as a string. Comparing two such counts as strings is lexical, so "10" sorts
        /// before "9" unless both are parsed to numbers first.
        /// </summary>
        public string ASV_CLOSED_LV_COUNT { get; set; }

        /// <summary>
        /// The two registration switches are strings rather than bools. Whether a switch counts as
        /// on depends entirely on how the reading code compares the stored text.
        /// </summary>
        public string MYLEAVE_REGISTRATION_SUPERVISOR_ENABLED { get; set; }
        public string MYLEAVE_REGISTRATION_EMPLOYEE_ENABLED { get; set; }
        /// <summary>
        /// Both are int and read 0 until assigned, so code reading them cannot tell an unset value
        /// from an assigned 0.
        /// </summary>
        public int MYLEAVE_SSO_PRODUCTID { get; set; }
        public int JOBPROCESS_MYLEAVE { get; set; }
        public string DO_NOT_RECORD_PAGE_HIT { get; set; }
        /// <summary>
        /// The only short outside the lookup groups, with a range of -32768 to 32767. Assigning an
        /// int needs an explicit cast: unchecked, (short)40000 becomes -25536, and under checked
        /// arithmetic the same cast throws OverflowException.
        /// </summary>
        public short LVDATES_THRESHOLD { get; set; }
        public string EE_TAB_COLOR { get; set; }
        public string COMM_NEW_COLOR { get; set; }
        /// <summary>
        /// Two independent int values. Nothing requires them to differ, and both are 0 until set.
        /// </summary>
        public int LOGINPAGEANNOUNCEMENT { get; set; }
        public int INTERMEDIATEPAGEANNOUNCEMENT { get; set; }
        /// <summary>
        /// Colour values here and in the TITLEBAR_ groups below are plain strings with no format
        /// check. Any text is stored as given, and null stays null until assigned.
        /// </summary>
        public string JOB_NOT_OPENED_COLOUR { get; set; }
        public string JOB_OPENED_COLOUR { get; set; }
        /// <summary>
        /// The FMLA, IA, STD, GRAY and CONCURRENT sets each have box, highlight and shadow colours.
        /// GROUPER has only box and font colours, so code that reads a highlight or shadow colour
        /// for every set finds no GROUPER counterpart.
        /// </summary>
        public string TITLEBAR_BOXCOLOR_FMLA { get; set; }
        public string TITLEBAR_HIGHLIGHTCOLOR_FMLA { get; set; }
        public string TITLEBAR_SHADOWCOLOR_FMLA { get; set; }

        public string TITLEBAR_BOXCOLOR_IA { get; set; }
        public string TITLEBAR_HIGHLIGHTCOLOR_IA { get; set; }
        public string TITLEBAR_SHADOWCOLOR_IA { get; set; }

        public string TITLEBAR_BOXCOLOR_STD { get; set; }
        public string TITLEBAR_HIGHLIGHTCOLOR_STD { get; set; }
        public string TITLEBAR_SHADOWCOLOR_STD { get; set; }

        public string TITLEBAR_BOXCOLOR_GRAY { get; set; }
        public string TITLEBAR_HIGHLIGHTCOLOR_GRAY { get; set; }
        public string TITLEBAR_SHADOWCOLOR_GRAY { get; set; }

        public string TITLEBAR_BOXCOLOR_GROUPER { get; set; }
        public string TITLEBAR_FONTCOLOR_GROUPER { get; set; }

        public string TITLEBAR_BOXCOLOR_CONCURRENT { get; set; }
        public string TITLEBAR_HIGHLIGHTCOLOR_CONCURRENT { get; set; }
        public string TITLEBAR_SHADOWCOLOR_CONCURRENT { get; set; }

        /// <summary>
        /// FMLA, IA and STD each have a scheme and a font scheme. The SELECTING_ pair covers only
        /// FMLA and IA, with no STD member.
        /// </summary>
        public string COLORSCHEME_FMLA { get; set; }
        public string COLORSCHEME_IA { get; set; }
        public string COLORSCHEME_STD { get; set; }
        public string COLORSCHEME_FONT_FMLA { get; set; }
        public string COLORSCHEME_FONT_IA { get; set; }
        public string COLORSCHEME_FONT_STD { get; set; }
        public string SELECTING_COLORSCHEME_FMLA { get; set; }
        public string SELECTING_COLORSCHEME_IA { get; set; }

        /// <summary>
        /// Three separate shorts with nothing forcing distinct values. If none is set, all three
        /// read 0, so comparing a value against TRI_TRUE, TRI_FALSE and TRI_UNKNOWN in turn matches
        /// the first test and cannot tell the cases apart. The same holds for every other id group
        /// in this class.
        /// </summary>
        public short TRI_TRUE { get; set; }
        public short TRI_FALSE { get; set; }
        public short TRI_UNKNOWN { get; set; }
        /// <summary>
        /// Shorts, so comparing them with an int widens them implicitly. There is no implicit
        /// conversion between short and bool, so a bool must be mapped to one of these values
        /// explicitly.
        /// </summary>
        public short SQLSVR_BIT_TRUE { get; set; }
        public short SQLSVR_BIT_FALSE { get; set; }
        /// <summary>
        /// Comparisons of strings with == are ordinal and case-sensitive, so "Y" and "y" are
        /// different values; whatever text is stored must match the compared text exactly.
        /// </summary>
        public string FLAG_Y { get; set; }
        public string FLAG_N { get; set; }
        public string FLAG_U { get; set; }
        /// <summary>
        /// Dates are kept as strings, not DateTime. DateTime.Parse throws ArgumentNullException for
        /// an unset value and FormatException for text it cannot read.
        /// </summary>
        public string NULL_DATE { get; set; }
        public string EMPTY_DATE { get; set; }
        public string INVALID_DATE { get; set; }
        /// <summary>
        /// A single int with no range check. A negative value is accepted as is.
        /// </summary>
        public int FILE_NOTES_MAX { get; set; }
        /// <summary>
        /// Every LU_ACCOUNTTYPE_ member is an int. Each is independent, and nothing checks that two
        /// members hold different values.
        /// </summary>
        public int LU_ACCOUNTTYPE_UNKNOWN { get; set; }
        public int LU_ACCOUNTTYPE_SICK { get; set; }
        public int LU_ACCOUNTTYPE_VACATION { get; set; }
        public int LU_ACCOUNTTYPE_HOLIDAY { get; set; }
        public int LU_ACCOUNTTYPE_FLOATING_HOLIDAY { get; set; }
        public int LU_ACCOUNTTYPE_PERSONAL { get; set; }
        public int LU_ACCOUNTTYPE_PTO { get; set; }
        public int LU_ACCOUNTTYPE_BEREAVEMENT { get; set; }
        public int LU_ACCOUNTTYPE_LOA { get; set; }
        public int LU_ACCOUNTTYPE_COMPTIME { get; set; }
        public int LU_ACCOUNTTYPE_MILITARY_SHORT { get; set; }
        public int LU_ACCOUNTTYPE_MILITARY_LONG { get; set; }
        public int LU_ACCOUNTTYPE_JURYDUTY { get; set; }
        public int LU_ACCOUNTTYPE_MEDICAL { get; set; }
        public int LU_ACCOUNTTYPE_FMLA { get; set; }
        public int LU_ACCOUNTTYPE_WC { get; set; }
        public int LU_ACCOUNTTYPE_STD { get; set; }
        public int LU_ACCOUNTTYPE_LTD { get; set; }
        /// <summary>
        /// The sub-account ids are int, the same type as the account-type ids above, so mixing the
        /// two groups in a comparison compiles without error.
        /// </summary>
        public int LU_SUBACCOUNTTYPE_NONE { get; set; }
        public int LU_SUBACCOUNTTYPE_FMLA_FEDERAL { get; set; }
        public int LU_SUBACCOUNTTYPE_FMLA_STATE { get; set; }
        public int LU_ACCTTRANTYPE_ABS_DEBIT { get; set; }
        public int LU_ACCTTRANTYPE_ABS_CREDIT { get; set; }
        public int LU_ACCTTRANTYPE_BPB_REGENERATION { get; set; }
        /// <summary>
        /// These duration ids are short, while the LU_DURATIONTYPE_ ids further down are int and
        /// are separate properties; setting one group does not change the other.
        /// </summary>
        public short LU_LVDURATIONTYPE_CONTINUOUS { get; set; }
        public short LU_LVDURATIONTYPE_INTERMITTENT { get; set; }
        public short LU_LVDURATIONTYPE_REDUCEDWS { get; set; }
        /// <summary>
        /// Most group ids are int, but LU_GRPID_CUSTOMFIELD_DATATYPE and LU_GRPID_INT_REASON_TYPE
        /// are short. They widen to int for reads and comparisons, but storing an int into them
        /// needs a cast.
        /// </summary>
        public int LU_GRPID_ITBTABLES { get; set; }
        public int LU_GRPID_STATES { get; set; }
        public int LU_GRPID_STATUS { get; set; }
        public int LU_GRPID_SUBSTATUS { get; set; }
        public int LU_GRPID_TEXTDATACATEGORY { get; set; }
        public int LU_GRPID_DIARYSTATUS { get; set; }
        public int LU_GRPID_DIARYPRIORITY { get; set; }
        public int LU_GRPID_DIARYCLASS { get; set; }
        public int LU_GRPID_PROVIDER_CREDENTIAL { get; set; }
        public short LU_GRPID_CUSTOMFIELD_DATATYPE { get; set; }
        public int LU_GRPID_USERTYPE { get; set; }
        public int LU_GRPID_LVREVIEW_DURATIONTYPE { get; set; }
        public int LU_GRPID_DURATIONTYPE { get; set; }
        public int LU_GRPID_FMLACERT_FREQUENCY { get; set; }
        public int LU_GRPID_FMLACERT_DURATION { get; set; }
        public int LU_GRPID_PAYCODES { get; set; }
        public int LU_GRPID_DURATIONGUIDELINE { get; set; }
        public int LU_GRPID_LEAVE_DISABILITYDUETO { get; set; }
        public int LU_GRPID_LEAVE_WORKPROFILE { get; set; }
        public int LU_GRPID_FMLA_REASON { get; set; }
        public int LU_GRPID_FMLA_RELATIONSHIP { get; set; }
        public int LU_GRPID_FMLA_RELATED_QUESTION { get; set; }
        public int LU_GRPID_FMLA_SHC_CRITERIA { get; set; }
        public int LU_GRPID_LVREVIEW_STATUS { get; set; }
        public int LU_GRPID_LVREVIEW_FMLA_SUBSTATUS { get; set; }
        public int LU_GRPID_LVREVIEW_IA_SUBSTATUS { get; set; }
        public int LU_GRPID_LVREVIEW_DIS_SUBSTATUS { get; set; }
        public int LU_GRPID_LVCLAIM_STATUS { get; set; }
        public int LU_GRPID_INCABS_STATUS { get; set; }
        public int LU_GRPID_INCABS_SUBSTATUS { get; set; }
        public short LU_GRPID_INT_REASON_TYPE { get; set; }
        public int LU_GRPID_ACCOUNT_CATEGORY { get; set; }
        public int LU_GRPID_PROCESSEVENT_LEVEL { get; set; }
        public int LU_GRPID_COMM_OUTPUT_TYPE { get; set; }
        public int LU_GRPID_COMM_PROD_MODE { get; set; }
        public int LU_GRPID_IPADDRESS_TRUST { get; set; }
        public int LU_GRPID_WEBINTAKECREATEMODE { get; set; }
        public int LU_WEBINTAKECREATEMODEID_MYLEAVE { get; set; }
        /// <summary>
        /// Two separate int limits. Nothing keeps them equal, and each reads 0 until assigned.
        /// </summary>
        public int CUST_FIELD_MAX { get; set; }
        public int MAX_CUSTOMFIELDS { get; set; }
        /// <summary>
        /// The data-type ids are short, matching the type of LU_GRPID_CUSTOMFIELD_DATATYPE, so
        /// comparisons between them need no conversion.
        /// </summary>
        public short LU_CUSTOMFIELD_DATATYPE_VARIANT { get; set; }
        public short LU_CUSTOMFIELD_DATATYPE_TEXT { get; set; }
        public short LU_CUSTOMFIELD_DATATYPE_DATE { get; set; }
        public short LU_CUSTOMFIELD_DATATYPE_BOOLEAN { get; set; }
        public short LU_CUSTOMFIELD_DATATYPE_INTEGER { get; set; }
        public short LU_CUSTOMFIELD_DATATYPE_DECIMAL { get; set; }
        /// <summary>
        /// An int that stands apart from the LU_GRPID_ group and from both paycode groups.
        /// </summary>
        public int LU_ERGRPID_PAYCODE { get; set; }
        /// <summary>
        /// The ITBTABLES ids are int, but the ITBCLASS ids below are short. Passing an ITBCLASS
        /// value to an int parameter widens it, but assigning an int to an ITBCLASS property needs
        /// a cast.
        /// </summary>
        public int LU_ITBTABLES_PRIM_TRANS { get; set; }
        public int LU_ITBTABLES_FMLACERT { get; set; }
        public int LU_ITBTABLES_INCABS { get; set; }
        public int LU_ITBTABLES_LVCLAIM { get; set; }
        public int LU_ITBTABLES_LVREVIEW { get; set; }
        public short LU_ITBCLASS_EMPLOYEE { get; set; }
        public short LU_ITBCLASS_LVGROUPER { get; set; }
        public short LU_ITBCLASS_LVCLAIM { get; set; }
        public short LU_ITBCLASS_LVREVIEW { get; set; }
        public short LU_ITBCLASS_LVDATES { get; set; }
        public short LU_ITBCLASS_HIGHLEVELREVIEW { get; set; }
        public short LU_ITBCLASS_DM { get; set; }
        public short LU_ITBCLASS_NOTES { get; set; }
        public short LU_ITBCLASS_COMMQUEUE { get; set; }
        public short LU_ITBCLASS_PPSCHEDULE { get; set; }
        public short LU_ITBCLASS_PPDUE { get; set; }
        public short LU_ITBCLASS_PPRECEIVED { get; set; }
        public short LU_ITBCLASS_PPDUERECVDXREF { get; set; }
        public short LU_ITBCLASS_JOBACCOMMODATION { get; set; }
        public short LU_ITBCLASS_COMMJOB { get; set; }
        public short LU_ITBCLASS_WEBINTAKE { get; set; }
        /// <summary>
        /// Only two state ids exist as properties. Any other state has no named member here.
        /// </summary>
        public int LU_STATES_CALIFORNIA { get; set; }
        public int LU_STATES_OREGON { get; set; }
        /// <summary>
        /// These status ids are separate properties from the LU_LVREVIEW_STATUS_ and
        /// LU_LVCLAIM_STATUS_ groups further down, even where the suffixes match.
        /// </summary>
        public int LU_STATUS_PENDING { get; set; }
        public int LU_STATUS_APPROVED { get; set; }
        public int LU_STATUS_DENIED { get; set; }
        public int LU_STATUS_INCOMPLETE { get; set; }
        public int LU_STATUS_CANCELED { get; set; }
        public int LU_SUBSTATUS_NONE { get; set; }
        public int LU_SUBSTATUS_DENIED_NOTELIGIBLE { get; set; }
        public int LU_SUBSTATUS_DENIED_EXHAUSTED { get; set; }
        public int LU_SUBSTATUS_DENIED_BUSINESSCASE { get; set; }
        public int LU_SUBSTATUS_DENIED_AGAINSTPROC { get; set; }
        /// <summary>
        /// Three numbered properties rather than an array, so code that picks one by a computed
        /// number has to map 1, 2 and 3 to each property by hand.
        /// </summary>
        public int LU_SUBSTATUS_APPROVED_EXCEED_1 { get; set; }
        public int LU_SUBSTATUS_APPROVED_EXCEED_2 { get; set; }
        public int LU_SUBSTATUS_APPROVED_EXCEED_3 { get; set; }
        public int LU_SUBSTATUS_APPROVED_OVERTURNED { get; set; }
        public int LU_SUBSTATUS_CANCELED_DUPLICATE { get; set; }
        public int LU_SUBSTATUS_CANCELED_ADMINISTRATIVE { get; set; }
        public int LU_SUBSTATUS_CANCELED_PER_EE_REQUEST { get; set; }
        public int LU_SUBSTATUS_CANCELED_PER_ER_POLICY { get; set; }
        public int LU_TEXTDATACATEGORY_GENERIC { get; set; }
        public int LU_TEXTDATACATEGORY_LETTER { get; set; }
        public int LU_TEXTDATACATEGORY_EMAIL { get; set; }
        public int LU_TEXTDATACATEGORY_FAX { get; set; }
        public int LU_TEXTDATACATEGORY_ERCHEATSHEET { get; set; }
        public int LU_DIARYSTATUS_ACTIVE { get; set; }
        public int LU_DIARYSTATUS_CHANGED { get; set; }
        public int LU_DIARYSTATUS_COMPLETED { get; set; }
        public int LU_DIARYSTATUS_CANCELED { get; set; }
        public int LU_DIARYSTATUS_COMPLETEDBYSYS { get; set; }
        public int LU_DIARYPRIORITY_LOW { get; set; }
        public int LU_DIARYPRIORITY_NORMAL { get; set; }
        public int LU_DIARYPRIORITY_HIGH { get; set; }
        public int LU_DIARYCLASS_GENERAL { get; set; }
        public int LU_DIARYCLASS_FMLA_CERTDUE { get; set; }
        public int LU_DIARYCLASS_FMLA_OVERDUECERTDUE { get; set; }
        public int LU_DIARYCLASS_FMLA_INCOMPLETECERT { get; set; }
        public int LU_DIARYCLASS_FMLA_CERTCOMPLETE { get; set; }
        public int LU_DIARYCLASS_CALL_LOG { get; set; }
        /// <summary>
        /// The only short in the otherwise int diary-class group. It compares directly with ints,
        /// but assigning it from an int needs a cast.
        /// </summary>
        public short LU_DIARYCLASS_MYLEAVE_CHANGE_REQUEST { get; set; }
        /// <summary>
        /// Each user-type id is an int with no relation to the others. As with all id groups here,
        /// unset members all read 0.
        /// </summary>
        public int LU_USERTYPE_SYS { get; set; }
        public int LU_USERTYPE_ADMIN { get; set; }
        public int LU_USERTYPE_CSR { get; set; }
        public int LU_USERTYPE_HR { get; set; }
        public int LU_USERTYPE_SUP { get; set; }
        public int LU_USERTYPE_SUPD { get; set; }
        public int LU_USERTYPE_EE { get; set; }
        public int LU_USERTYPE_CADMRO { get; set; }
        public int LU_USERTYPE_CADMHR { get; set; }
        public int LU_USERTYPE_RPT { get; set; }
        public int LU_USERTYPE_PROD { get; set; }
        public int LU_DURATIONTYPE_FULLDAY { get; set; }
        public int LU_DURATIONTYPE_HALFDAY { get; set; }
        public int LU_DURATIONTYPE_OTHER { get; set; }

        /// <summary>
        /// LU_PAYCODES_ and the later LU_PAYCODE_ group are distinct properties with different
        /// members; only this group has NOTUSED and VOCATION. Setting a value in one group leaves
        /// the other group unchanged.
        /// </summary>
        public int LU_PAYCODES_NOTUSED { get; set; }
        public int LU_PAYCODES_NOPAY { get; set; }
        public int LU_PAYCODES_VOCATION { get; set; }
        public int LU_PAYCODES_SICK { get; set; }
        public int LU_PAYCODES_PTO { get; set; }
        public int LU_DURATIONGUIDELINE_NONE { get; set; }
        public int LU_DURATIONGUIDELINE_PRESLEYREED { get; set; }
        public int LU_DURATIONGUIDELINE_MILLIMANCARE { get; set; }
        public int LU_LEAVE_DISABILITYDUETO_UNSPECIFIED { get; set; }
        public int LU_LEAVE_DISABILITYDUETO_ILLNESS { get; set; }
        public int LU_LEAVE_DISABILITYDUETO_ACCIDENT { get; set; }
        public int LU_LEAVE_WORKPROFILE_UNSPECIFIED { get; set; }
        public int LU_LEAVE_WORKPROFILE_SEDENTARY { get; set; }
        public int LU_LEAVE_WORKPROFILE_LIGHT { get; set; }
        public int LU_LEAVE_WORKPROFILE_MEDIUM { get; set; }
        public int LU_LEAVE_WORKPROFILE_HEAVY { get; set; }
        public int LU_LEAVE_WORKPROFILE_VERYHEAVY { get; set; }
        /// <summary>
        /// Reason ids are short, so they compare directly with int values but need a cast when
        /// assigned from an int.
        /// </summary>
        public short LU_FMLA_REASON_SHC { get; set; }
        public short LU_FMLA_REASON_PREGNANCY { get; set; }
        public short LU_FMLA_REASON_NEWBORN { get; set; }
        public short LU_FMLA_REASON_CHILDPLACEMENT { get; set; }
        public short LU_FMLA_REASON_ADOPTION { get; set; }
        public short LU_FMLA_REASON_HOMECARE { get; set; }
        public short LU_FMLA_REASON_PARENTALLEAVE { get; set; }
        public short LU_FMLA_REASON_EXIGENCY_CALLTODUTY { get; set; }
        public short LU_FMLA_REASON_SERVICEMEMBER { get; set; }
        /// <summary>
        /// The relation ids are short, except LU_FMLA_RELATION_FAMILY, which is int and is a
        /// different property from LU_FMLA_RELATION_FAMILY_GENERIC.
        /// </summary>
        public short LU_FMLA_RELATION_SELF { get; set; }
        public short LU_FMLA_RELATION_SPOUSE { get; set; }
        public short LU_FMLA_RELATION_NEWBORN { get; set; }
        public short LU_FMLA_RELATION_CHILDLT18 { get; set; }
        public short LU_FMLA_RELATION_CHILDGT18ADA { get; set; }
        public short LU_FMLA_RELATION_PARENT { get; set; }
        public short LU_FMLA_RELATION_DOMESTICPARTNER { get; set; }
        public short LU_FMLA_RELATION_ADOPTIVECHILD { get; set; }
        public short LU_FMLA_RELATION_FOSTERCHILD { get; set; }
        public short LU_FMLA_RELATION_FAMILY_GENERIC { get; set; }
        public short LU_FMLA_RELATION_NEXT_OF_KIN { get; set; }
        public int LU_FMLA_RELATION_FAMILY { get; set; }
        /// <summary>
        /// The criteria ids are int, unlike the short reason and relation ids above.
        /// </summary>
        public int LU_FMLA_SHC_CRITERIA_HOSPITALCARE { get; set; }
        public int LU_FMLA_SHC_CRITERIA_ABSPLUSTX { get; set; }
        public int LU_FMLA_SHC_CRITERIA_PREGNANCY { get; set; }
        public int LU_FMLA_SHC_CRITERIA_CHRONICCOND { get; set; }
        public int LU_FMLA_SHC_CRITERIA_PERMCONDSUP { get; set; }
        public int LU_FMLA_SHC_CRITERIA_MULTIPLETX { get; set; }
        /// <summary>
        /// Review statuses are int and sit apart from the review sub-status groups, which are
        /// separate properties keyed only by their names.
        /// </summary>
        public int LU_LVREVIEW_STATUS_PENDING { get; set; }
        public int LU_LVREVIEW_STATUS_INCOMPLETE { get; set; }
        public int LU_LVREVIEW_STATUS_COMPLETE { get; set; }
        public int LU_LVREVIEW_STATUS_DENIED { get; set; }
        public int LU_LVREVIEW_STATUS_APPEAL { get; set; }
        public int LU_LVREVIEW_STATUS_CANCELED { get; set; }
        /// <summary>
        /// NONE is declared apart from the other FMLA sub-status ids but is an int property like
        /// them.
        /// </summary>
        public int LU_LVREVIEW_FMLA_SUBSTATUS_NONE { get; set; }

        /// <summary>
        /// The FMLA sub-status ids use PEND_, INC_, DENY_, APPEAL_, CANCEL_ and COMP_ name parts.
        /// Nothing in the class groups or orders them by those parts, so code that needs, say, all
        /// DENY_ values has to list them itself.
        /// </summary>
        public int LU_LVREVIEW_FMLA_SUBSTATUS_PEND_ELIGREV { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_PEND_CERT { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_PEND_CERTREV { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_PEND_OVERDUECERT { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_PEND_DISREV { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_PEND_DISDENYREV { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_INC_PROVSIG { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_INC_CERTINFO { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_DENY_LOS { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_DENY_HOURS { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_DENY_RELATION { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_DENY_CERTNOTRECV { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_DENY_LEAVENOTSUPP { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_DENY_EXHAUSTED { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_DENY_NOADOPTDOC { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_DENY_NOFOSTERDOC { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_DENY_INCCERT { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_DENY_ERPOLICY { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_DENY_LATEREQUEST { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_DENY_LT50EE { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_DENY_STAFFING { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_APPEAL_L1REV { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_APPEAL_L1UP { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_APPEAL_L1OVER { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_APPEAL_L2REV { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_APPEAL_L2UP { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_APPEAL_L2OVER { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_CANCEL_EEREQUEST { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_CANCEL_ERPOLICY { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_CANCEL_DUPLICATE { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_CANCEL_ADMINISTRATIVE { get; set; }
        public int LU_LVREVIEW_FMLA_SUBSTATUS_COMP_CERTIFIED { get; set; }

        /// <summary>
        /// The IA sub-status group has a NONE member, but the DIS group below has none, so code
        /// that needs a neutral DIS value finds no such property.
        /// </summary>
        public int LU_LVREVIEW_IA_SUBSTATUS_NONE { get; set; }
        public int LU_LVREVIEW_IA_SUBSTATUS_PEND_AWAITAPP { get; set; }
        public int LU_LVREVIEW_IA_SUBSTATUS_PEND_AWAITAPV { get; set; }
        public int LU_LVREVIEW_IA_SUBSTATUS_PEND_AWAITDOC { get; set; }
        public int LU_LVREVIEW_IA_SUBSTATUS_INC_INFO { get; set; }
        public int LU_LVREVIEW_IA_SUBSTATUS_APV_APPROVED { get; set; }
        public int LU_LVREVIEW_IA_SUBSTATUS_DENY_ELIG { get; set; }
        public int LU_LVREVIEW_IA_SUBSTATUS_DENY_EXHAUSTED { get; set; }
        public int LU_LVREVIEW_IA_SUBSTATUS_DENY_DOCNOTRECVD { get; set; }
        public int LU_LVREVIEW_IA_SUBSTATUS_DENY_REQNOTCOMPLETE { get; set; }
        public int LU_LVREVIEW_IA_SUBSTATUS_DENY_REQNOTSUPPORT { get; set; }
        public int LU_LVREVIEW_IA_SUBSTATUS_DENY_STAFFING { get; set; }
        public int LU_LVREVIEW_IA_SUBSTATUS_CANCEL_CANCELED { get; set; }
        public int LU_LVREVIEW_IA_SUBSTATUS_CANCEL_DUPLICATE { get; set; }
        public int LU_LVREVIEW_IA_SUBSTATUS_CANCEL_ADMINISTRATIVE { get; set; }

        /// <summary>
        /// Disability review sub-status ids are int. They are separate from the FMLA and IA
        /// sub-status properties even where name endings such as ELIGREV or EXHAUSTED repeat.
        /// </summary>
        public int LU_LVREVIEW_DIS_SUBSTATUS_PEND_ELIGREV { get; set; }
        public int LU_LVREVIEW_DIS_SUBSTATUS_PEND_INITINC { get; set; }
        public int LU_LVREVIEW_DIS_SUBSTATUS_PEND_AWAITREV { get; set; }
        public int LU_LVREVIEW_DIS_SUBSTATUS_PEND_REVINC { get; set; }
        public int LU_LVREVIEW_DIS_SUBSTATUS_PEND_REVAWAITRESP { get; set; }
        public int LU_LVREVIEW_DIS_SUBSTATUS_PEND_REVNORESP { get; set; }
        public int LU_LVREVIEW_DIS_SUBSTATUS_PEND_REVGRACE { get; set; }
        public int LU_LVREVIEW_DIS_SUBSTATUS_APV_APPROVED { get; set; }
        public int LU_LVREVIEW_DIS_SUBSTATUS_DENY_EXHAUSTED { get; set; }
        public int LU_LVREVIEW_DIS_SUBSTATUS_DENY_NOTSUB { get; set; }
        public int LU_LVREVIEW_DIS_SUBSTATUS_DENY_ELIG { get; set; }
        public int LU_LVREVIEW_DIS_SUBSTATUS_CANCEL_EEREQUEST { get; set; }
        public int LU_LVREVIEW_DIS_SUBSTATUS_CANCEL_ADMIN { get; set; }
        public int LU_LVREVIEW_DIS_SUBSTATUS_CANCEL_DUP { get; set; }

        /// <summary>
        /// Two int certificate-type ids, independent of the LU_LVDURATIONTYPE_ shorts above.
        /// </summary>
        public int LU_LVREVIEW_CERTIFICATE_TYPE_INT { get; set; }
        public int LU_LVREVIEW_CERTIFICATE_TYPE_CONT { get; set; }

        /// <summary>
        /// Claim status has only OPEN and CLOSED properties.
        /// </summary>
        public int LU_LVCLAIM_STATUS_OPEN { get; set; }
        public int LU_LVCLAIM_STATUS_CLOSED { get; set; }
        public int LU_FMLA_RELATED_QUESTION_NOTRELATED { get; set; }
        public int LU_FMLA_RELATED_QUESTION_DISABILITY { get; set; }
        public int LU_FMLA_RELATED_QUESTION_WC { get; set; }
        public int LU_FMLA_RELATED_QUESTION_DISABILITY_WC { get; set; }
        /// <summary>
        /// Every process-event level is an int. Nothing enforces uniqueness across this long group,
        /// so the values have to be checked as stored.
        /// </summary>
        public int LU_PROCESSEVENT_LEVEL_EMPLOYEE { get; set; }
        public int LU_PROCESSEVENT_LEVEL_LVREVIEW { get; set; }
        public int LU_PROCESSEVENT_LEVEL_LVDATES { get; set; }
        public int LU_PROCESSEVENT_LEVEL_BENEFIT { get; set; }
        public int LU_PROCESSEVENT_LEVEL_LVCLAIM { get; set; }
        public int LU_PROCESSEVENT_LEVEL_LVELIGIBILITY { get; set; }
        public int LU_PROCESSEVENT_LEVEL_PREMPAYSCHEDULE { get; set; }
        public int LU_PROCESSEVENT_LEVEL_PREMPAYDUE { get; set; }
        public int LU_PROCESSEVENT_LEVEL_RTW_REMINDER_LVDATES { get; set; }
        public int LU_PROCESSEVENT_LEVEL_RTW_VERIFICATION_LVDATES { get; set; }
        public int LU_PROCESSEVENT_LEVEL_ACCOUNTPERIOD_TRIGGER { get; set; }
        public int LU_PROCESSEVENT_LEVEL_JOBACCOMMODATION { get; set; }
        public int LU_PROCESSEVENT_LEVEL_WORKERSCOMPENSATION { get; set; }
        public int LU_PROCESSEVENT_LEVEL_WEB_INTAKE_ELIGIBILITY { get; set; }
        public int LU_PROCESSEVENT_LEVEL_TRACKING_MODULE { get; set; }
        public int LU_PROCESSEVENT_LEVEL_BATCH_PROCESSING { get; set; }
        public int LU_PROCESSEVENT_LEVEL_DISABILITYMGMNT { get; set; }
        public int LU_PROCESSEVENT_LEVEL_HIGHLEVELREVIEW { get; set; }
        public int LU_PROCESSEVENT_LEVEL_AUTO_JOB_LVREVIEW { get; set; }
        public int LU_PROCESSEVENT_LEVEL_AUTO_JOB_LVGROUPER { get; set; }
        public int LU_PROCESSEVENT_LEVEL_MYLEAVE_INSTRUCTION { get; set; }
        /// <summary>
        /// Output-type ids are int, as are the production-mode ids that follow.
        /// </summary>
        public int LU_COMM_OUTPUT_TYPE_PRINTER { get; set; }
        public int LU_COMM_OUTPUT_TYPE_PDF { get; set; }
        public int LU_COMM_OUTPUT_TYPE_EMAIL { get; set; }
        public int LU_COMM_OUTPUT_TYPE_FAX { get; set; }
        public int LU_COMM_PROD_MODE_ALLER { get; set; }
        public int LU_COMM_PROD_MODE_ERLIST { get; set; }
        public int LU_COMM_PROD_MODE_EE { get; set; }
        /// <summary>
        /// A second paycode group with its own properties. See the LU_PAYCODES_ group for how the
        /// two relate.
        /// </summary>
        public int LU_PAYCODE_NOPAY { get; set; }
        public int LU_PAYCODE_VACATION { get; set; }
        public int LU_PAYCODE_SICK { get; set; }
        public int LU_PAYCODE_PTO { get; set; }
        /// <summary>
        /// Two int trust ids. Both read 0 when unset.
        /// </summary>
        public int LU_IPADDRESS_TRUST_REVOKE { get; set; }
        public int LU_IPADDRESS_TRUST_VALIDATED { get; set; }
        /// <summary>
        /// The first four TS_ members are strings, while the TS_ members that follow are ints, so
        /// the TS_ prefix alone doesn't tell a caller which conversion is needed.
        /// </summary>
        public string TS_INIT_FIRST_TIME { get; set; }
        public string TS_DATATYPE_TEXT { get; set; }
        public string TS_DATATYPE_NUMERIC { get; set; }
        public string TS_DATATYPE_DATE { get; set; }
        public int TS_DYNRPT1 { get; set; }
        public int TS_LEAVE_CLAIM { get; set; }
        public int TS_WEBINTAKE { get; set; }
        /// <summary>
        /// Independent int values that read 0 until assigned.
        /// </summary>
        public int FMLA_NEWCERTID { get; set; }
        public int MYLEAVE_ADDNEW_LEAVE { get; set; }
        public int MYLEAVE_EXTEND_LEAVE { get; set; }
        /// <summary>
        /// View-mode preferences held as strings.
        /// </summary>
        public string MYLEAVE_USERSPREF_VIEWMODE { get; set; }
        public string MYLEAVE_USERSPREF_HXVIEWMODE { get; set; }
        /// <summary>
        /// More colour strings with no format check.
        /// </summary>
        public string COLOR_BOX_SUB_EE { get; set; }
        public string COLOR_BOX_NORMAL { get; set; }
        public string COLOR_LIGHT_CONTRAST { get; set; }
        /// <summary>
        /// A string rather than a char, so it can hold several characters. String.Split(string)
        /// treats the whole value as one separator, not as a set of single characters.
        /// </summary>
        public string MULTIVALUE_DELIMITER { get; set; }
        /// <summary>
        /// The WI_SELDATES_ members are short, except WI_SELDATES_INTREASONTYPEID, which is int.
        /// </summary>
        public short WI_SELDATES_NFIELDS { get; set; }
        public short WI_SELDATES_REQBEGDATE { get; set; }
        public short WI_SELDATES_REQENDDATE { get; set; }
        public short WI_SELDATES_REQDURATIONTYPEID { get; set; }
        public short WI_SELDATES_REQDURATIONHOURS { get; set; }
        public short WI_SELDATES_REQPAYCODEID { get; set; }
        public short WI_SELDATES_DUPLICATEDFLAG { get; set; }
        public short WI_SELDATES_DELETEEDFLAG { get; set; }
        public int WI_SELDATES_INTREASONTYPEID { get; set; }
        /// <summary>
        /// An int month count with no range check. Code using it in date arithmetic gets whatever
        /// sign is stored, so a negative value moves in the opposite direction.
        /// </summary>
        public int Default_Number_Of_Months_Before_Current_Month { get; set; }
        public string CURVED_BOX_BACKGROUND_COLOR { get; set; }
        public string CURVED_BOX_BORDER_COLOR { get; set; }
        /// <summary>
        /// Each COL_EELIST_ member is an int. Nothing prevents two of them from holding the same
        /// value, and all read 0 until set, so an unset group gives every column the same number.
        /// </summary>
        public int COL_EELIST_SUPEEXREFID { get; set; }
        public int COL_EELIST_EEERXREFID { get; set; }
        public int COL_EELIST_LASTNAME { get; set; }
        public int COL_EELIST_FIRSTNAME { get; set; }
        public int COL_EELIST_EEID { get; set; }
        public int COL_EELIST_COMPANYEEID { get; set; }
        public int COL_EELIST_HIREDATE { get; set; }
        public int COL_EELIST_DIVISION { get; set; }
        public int COL_EELIST_DEPARTMENT { get; set; }
        public int COL_EELIST_LOCATION { get; set; }
        public int COL_EELIST_BUILDINGCODE { get; set; }
        public int COL_EELIST_GLCOMPANYCODE { get; set; }
        public int COL_EELIST_COSTCENTER { get; set; }
        public int COL_EELIST_ORGLEVEL1 { get; set; }
        public int COL_EELIST_ORGLEVEL2 { get; set; }
        public int COL_EELIST_ORGLEVEL3 { get; set; }
        /// <summary>
        /// Message background colours, each an independent string.
        /// </summary>
        public string SELECTED_MSG_BACKGROUND { get; set; }
        public string MSG_TXT_BACKGROUND_SELF { get; set; }
        public string MSG_TXT_BACKGROUND_OTHER { get; set; }
        /// <summary>
        /// HTML colour strings. The text is stored exactly as assigned.
        /// </summary>
        public string HTML_COLOR_HEADING { get; set; }
        public string HTML_COLOR_OPERATOR { get; set; }
        public string HTML_COLOR_LINK_BACKGROUND_UNSELECTED { get; set; }
        public string HTML_COLOR_LINK_BACKGROUND_SELECTED { get; set; }
        public string HTML_COLOR_BOX1_BORDER { get; set; }
        public string HTML_COLOR_BOX1_BACKGROUND { get; set; }
        /// <summary>
        /// These use lower-case names, unlike the rest of the class. Looking up a property by name
        /// with Type.GetProperty is case-sensitive by default, so "color_Default" and
        /// "COLOR_DEFAULT" are different names.
        /// </summary>
        public string color_Default { get; set; }
        public string color_Weekend { get; set; }
        public string color_Sick { get; set; }
        public string color_Sick_Pending { get; set; }
        public string color_FMLA { get; set; }
        public string color_FMLA_Pending { get; set; }
        public string color_FMLA_Denied { get; set; }
        public string color_Incidental { get; set; }
        public string color_Incidental_Pending { get; set; }
        public string color_Incidental_Denied { get; set; }
        public string color_STD { get; set; }
        public string color_STD_Pending { get; set; }
        public string color_STD_Denied { get; set; }
        /// <summary>
        /// The only bool properties in the class; both read false until set.
        /// </summary>
        public bool NAVIGATE_INORDERFIRST { get; set; }
        public bool FINISH_ATANYSECTIONS { get; set; }
        /// <summary>
        /// Web-intake account-type ids are int and separate from the LU_ACCOUNTTYPE_ properties,
        /// even where names such as FMLA and STD repeat.
        /// </summary>
        public int WEBINTAKE_ACCOUNTTYPE_NOTSELECTED { get; set; }
        public int WEBINTAKE_ACCOUNTTYPE_FMLA { get; set; }
        public int WEBINTAKE_ACCOUNTTYPE_IA { get; set; }
        public int WEBINTAKE_ACCOUNTTYPE_STD { get; set; }
        /// <summary>
        /// Four int action ids. When unset they all read 0 and so cannot be told apart.
        /// </summary>
        public int WEBINTAKE_CALACTION_VIEW { get; set; }
        public int WEBINTAKE_CALACTION_ADD { get; set; }
        public int WEBINTAKE_CALACTION_REMOVE { get; set; }
        public int WEBINTAKE_CALACTION_RESET { get; set; }
        /// <summary>
        /// If this string is passed as the format to DateTime.ToString, an unset (null) value makes
        /// it fall back to the general "G" format.
        /// </summary>
        public string CALENDARPOPUP_DATEPATTERN { get; set; }
        /// <summary>
        /// The mode and schedule members are strings, unlike the int account-type and action ids
        /// above.
        /// </summary>
        public string WEBINTAKE_INTERMITTENT_MODE { get; set; }
        public string WEBINTAKE_CONTINUOUS_MODE { get; set; }
        public string WEBINTAKE_WORKSCHEDULE_REGULAR { get; set; }
        public string WEBINTAKE_WORKSCHEDULE_OTHER { get; set; }
        /// <summary>
        /// FMLA, IA and STD each have a base SECNUM and four numbered sections. Each is its own int
        /// property, and nothing ties the base number to its sections or fixes their order.
        /// </summary>
        public int WEBINTAKE_FMLA_SECNUM { get; set; }
        public int WEBINTAKE_FMLA_SECNUM_LVDATES { get; set; }
        public int WEBINTAKE_FMLA_SECNUM_WORKINFO { get; set; }
        public int WEBINTAKE_FMLA_SECNUM_CERTINFO { get; set; }
        public int WEBINTAKE_FMLA_SECNUM_CONFIRM { get; set; }
        public int WEBINTAKE_IA_SECNUM { get; set; }
        public int WEBINTAKE_IA_SECNUM_ABSTYPE { get; set; }
        public int WEBINTAKE_IA_SECNUM_LVDATES { get; set; }
        public int WEBINTAKE_IA_SECNUM_WORKINFO { get; set; }
        public int WEBINTAKE_IA_SECNUM_CONFIRM { get; set; }
        public int WEBINTAKE_STD_SECNUM { get; set; }
        public int WEBINTAKE_STD_SECNUM_CONFIRMDEMO { get; set; }
        public int WEBINTAKE_STD_SECNUM_CLAIMANT { get; set; }
        public int WEBINTAKE_STD_SECNUM_PROVIDER { get; set; }
        public int WEBINTAKE_STD_SECNUM_CONFIRM { get; set; }
        /// <summary>
        /// Confirm states are int, while the CONFIRM_ members that follow are strings.
        /// </summary>
        public int WEBINTAKE_CONFIRM_STATES { get; set; }
        public int WEBINTAKE_CONFIRM_NOTYET { get; set; }
        public int WEBINTAKE_CONFIRM_UNSUCCEED { get; set; }
        public int WEBINTAKE_CONFIRM_SUCCEED { get; set; }
        /// <summary>
        /// The CONFIRM_ duration and week members are strings, so numeric or date use needs
        /// parsing.
        /// </summary>
        public string WEBINTAKE_CONFIRM_DURATIONHOURS { get; set; }
        public string WEBINTAKE_CONFIRM_DURATIONWEEKS { get; set; }
        public string WEBINTAKE_CONFIRM_WEEK1SUNDATE { get; set; }
        /// <summary>
        /// Every LVDATES_ member is a string, even those named for ids, hours or minutes.
        /// </summary>
        public string WEBINTAKE_LVDATES_MODE { get; set; }
        public string WEBINTAKE_LVDATES_INTERMITTENTFLAG { get; set; }
        public string WEBINTAKE_NODATES_INTERMITTENTFLAG { get; set; }
        public string WEBINTAKE_LVDATES_REQBEGDATE { get; set; }
        public string WEBINTAKE_LVDATES_REQENDDATE { get; set; }
        public string WEBINTAKE_LVDATES_DURATIONTYPEID { get; set; }
        public string WEBINTAKE_LVDATES_DURATIONMINUTE { get; set; }
        public string WEBINTAKE_LVDATES_DURATIONHOUR { get; set; }
        public string WEBINTAKE_LVDATES_PAYCODEID { get; set; }
        public string WEBINTAKE_LVDATES_CALDATE { get; set; }
        public string WEBINTAKE_LVDATES_CALSELDATES { get; set; }
        /// <summary>
        /// The schedule type and the W1 and W2 day members are strings. Each TOTAL is its own
        /// property and is not computed from the day values, so changing a day leaves the TOTAL as
        /// it was.
        /// </summary>
        public string WEBINTAKE_WORKINFO_WORKSCHEDULETYPE { get; set; }
        public string WEBINTAKE_WORKINFO_W1_SUN { get; set; }
        public string WEBINTAKE_WORKINFO_W1_MON { get; set; }
        public string WEBINTAKE_WORKINFO_W1_TUE { get; set; }
        public string WEBINTAKE_WORKINFO_W1_WED { get; set; }
        public string WEBINTAKE_WORKINFO_W1_THU { get; set; }
        public string WEBINTAKE_WORKINFO_W1_FRI { get; set; }
        public string WEBINTAKE_WORKINFO_W1_SAT { get; set; }
        public string WEBINTAKE_WORKINFO_W1_TOTAL { get; set; }
        public string WEBINTAKE_WORKINFO_W2_SUN { get; set; }
        public string WEBINTAKE_WORKINFO_W2_MON { get; set; }
        public string WEBINTAKE_WORKINFO_W2_TUE { get; set; }
        public string WEBINTAKE_WORKINFO_W2_WED { get; set; }
        public string WEBINTAKE_WORKINFO_W2_THU { get; set; }
        public string WEBINTAKE_WORKINFO_W2_FRI { get; set; }
        public string WEBINTAKE_WORKINFO_W2_SAT { get; set; }
        public string WEBINTAKE_WORKINFO_W2_TOTAL { get; set; }
        /// <summary>
        /// The WEBINTAKE_FMAL_ members are strings with that spelling; a lookup by name must use it
        /// exactly, including the mixed-case RelatedQID.
        /// </summary>
        public string WEBINTAKE_FMAL_CERTINFO_REASONID { get; set; }
        public string WEBINTAKE_FMAL_CERTINFO_RELATIONID { get; set; }
        public string WEBINTAKE_FMAL_CERTINFO_PAIDFMLAFLAG { get; set; }
        public string WEBINTAKE_FMAL_CERTINFO_REASONDESC { get; set; }
        public string WEBINTAKE_FMAL_CERTINFO_RelatedQID { get; set; }
        public string WEBINTAKE_FMAL_CERTINFO_EDCDATE { get; set; }
        /// <summary>
        /// A string, unlike the int WEBINTAKE_ACCOUNTTYPE_ ids above.
        /// </summary>
        public string WEBINTAKE_IA_ABSTYPE_ACCOUNTTYPEID { get; set; }
    }
}
