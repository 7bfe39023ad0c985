using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Akavache;
using Peldevia.myleave.SharedLib.Models;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    /// <summary>
    /// The dates of one review, which the list put in the in-memory cache under the review id it
    /// passes; the id "-1" (no review) finds nothing and leaves the list empty.
    /// </summary>
    public class LeaveDatesViewModel : BaseViewModel
    {
        public ObservableCollection<LeaveItem> ListDates { get; private set; } = new ObservableCollection<LeaveItem>();

        public override void Prepare(INavigationData parameters)
        {
            base.Prepare(parameters);
            PageTitle = "Leave Dates";
            BlobCache.InMemory.GetObject<IEnumerable<LeaveItem>>(((GenericNavigationData)parameters).ID).Subscribe(dates =>
            {
                ListDates = new ObservableCollection<LeaveItem>(dates);
                RaisePropertyChanged(() => ListDates);
            }, ex => { });
        }
    }
}
