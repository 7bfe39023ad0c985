using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    /// <summary>
    /// Base view model no passed parameter
    /// </summary>
    /// <seealso cref="MvvmCross.ViewModels.MvxViewModel" />
    public abstract class TestBaseViewModel : MvxViewModel
    {
        /// <summary>
        /// Protected so that only derived view models can be created.
        /// </summary>
        protected TestBaseViewModel()
        {
        }

        
    }

    /// <summary>
    /// Base view model that has a passed in parameter
    /// </summary>
    /// <typeparam name="TParameter">The type of the parameter.</typeparam>
    /// <seealso cref="TestBaseViewModel" />
    /// <seealso cref="MvvmCross.ViewModels.IMvxViewModel{TParameter}" />
    public abstract class TestBaseViewModel<TParameter> : TestBaseViewModel, IMvxViewModel<TParameter>
    {
        /// <summary>
        /// Each derived view model must accept its navigation parameter here before it is shown.
        /// </summary>
        public abstract void Prepare(TParameter parameter);
    }

    /// <summary>
    /// Base view model that has a passed in parameter and result sent to caller
    /// </summary>
    /// <typeparam name="TParameter">The type of the parameter.</typeparam>
    /// <typeparam name="TResult">The type of the result.</typeparam>
    /// <seealso cref="TestBaseViewModel" />
    /// <seealso cref="MvvmCross.ViewModels.IMvxViewModel{TParameter, TResult}" />
    public abstract class TestBaseViewModel<TParameter, TResult> : TestBaseViewModelResult<TResult>,
        IMvxViewModel<TParameter, TResult>
        
    {
        public abstract void Prepare(TParameter parameter);
    }

    /// <summary>
    /// Base view model that Sends a result back to the caller
    /// </summary>
    /// <typeparam name="TResult">The type of the result.</typeparam>
    /// <seealso cref="TestBaseViewModel" />
    /// <seealso cref="MvvmCross.ViewModels.IMvxViewModelResult{TResult}" />
    public abstract class TestBaseViewModelResult<TResult> : TestBaseViewModel, IMvxViewModelResult<TResult>
    {
        /// <summary>
        /// Set by the caller's navigation and completed with the result; it stays null when nothing
        /// is waiting on a result.
        /// </summary>
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        /// <summary>
        /// When the view finishes without a result, a caller still awaiting this view model is
        /// released by cancelling its pending task.
        /// </summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing)
            {
                // Only a task that is neither completed nor faulted is cancelled, so a result
                // already set is never overwritten; a null source is skipped.
                if (CloseCompletionSource?.Task.IsCompleted == false && !CloseCompletionSource.Task.IsFaulted)
                    CloseCompletionSource?.TrySetCanceled();
            }

            // The base teardown runs last, after any waiting caller has been released.
            base.ViewDestroy(viewFinishing);
        }
    }
}
