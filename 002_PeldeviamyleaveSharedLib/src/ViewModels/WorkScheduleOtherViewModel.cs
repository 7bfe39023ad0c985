namespace Peldevia.myleave.SharedLib.ViewModels
{
    /// <summary>
    /// Hours per weekday of a two-week work schedule, as typed.
    /// </summary>
    public class WorkScheduleOtherViewModel<TParam> : BaseViewModel
    {
        public string Week_Sunday_W1_TxtBox { get; set; }
        public string Week_Monday_W1_TxtBox { get; set; }
        public string Week_Tuesday_W1_TxtBox { get; set; }
        public string Week_Wednesday_W1_TxtBox { get; set; }
        public string Week_Thursday_W1_TxtBox { get; set; }
        public string Week_Friday_W1_TxtBox { get; set; }
        public string Week_Saturday_W1_TxtBox { get; set; }
        public string Week_Sunday_W2_TxtBox { get; set; }
        public string Week_Monday_W2_TxtBox { get; set; }
        public string Week_Tuesday_W2_TxtBox { get; set; }
        public string Week_Wednesday_W2_TxtBox { get; set; }
        public string Week_Thursday_W2_TxtBox { get; set; }
        public string Week_Friday_W2_TxtBox { get; set; }
        public string Week_Saturday_W2_TxtBox { get; set; }
    }
}
