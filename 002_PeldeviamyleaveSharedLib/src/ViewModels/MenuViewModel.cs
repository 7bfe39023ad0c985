/*
 * Builds and drives the app's navigation menu, and handles the choices made from it.
 * AddCategoriesToMenu rebuilds the top-level categories from the dynamic settings and stores them
 * in Settings.Categories. When the user is logged in, it wraps them with a user header and a
 * sign-out entry. It then publishes the result through OptionItems. CatalogSelectedCommand sends a
 * tapped item to DoSelectCatalog, which raises MenuSelected and then opens a view model chosen by
 * the item's title. Sign-out clears the login flags, calls the logout service and returns to the
 * login screen. The file also holds the event args and the panel presentation hints used alongside
 * the menu.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Peldevia.myleave.SharedLib.Services;
using Peldevia.myleave.SharedLib.Models;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Peldevia.myleave.SharedLib.Message;
using Peldevia.myleave.SharedLib.ViewModels;
using Cheesebaron.MvxPlugins.DeviceInfo;
using Cheesebaron.MvxPlugins.Connectivity;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    /// <summary>
    /// Menu view model whose entries depend on the dynamic settings and on the session held in
    /// Settings.
    /// </summary>
    public class MenuViewModel : BaseViewModel
    {

        #region Declaration

        /// <summary>
        /// Kept from the constructor so that DoSignout can call Logout.
        /// </summary>
        readonly IService _httpService;
        UserDisplay _user;
        bool _loggedOut;
        bool _loggedIn;

        #endregion

        public ObservableCollection<OptionItem> OptionItems { get; set; }

        public event EventHandler MenuSelected;
        public event EventHandler SignoutSelected;

        public MenuViewModel(IService HttpService, IConnectivity DeviceConnectivity, IDeviceInfo deviceInfo) : base(HttpService, DeviceConnectivity, deviceInfo)
        {
            OptionItems = new ObservableCollection<OptionItem>();
            // Create a new user for the Menu
            _httpService = HttpService;
            User = new UserDisplay();
        }

        /// <summary>
        /// The setter keeps a null assignment, but any non-null value is replaced by a fresh
        /// UserDisplay filled from the current session. It needs a non-empty first and last name in
        /// the session, because their first letters form the initials (for example "jane" and "doe"
        /// give "JD").
        /// </summary>
        public UserDisplay User
        {
            get { return _user; }
            set
            {
                _user = value;

                if (_user != null)
                {

                    _user = new UserDisplay();

                    _user.Firstname = Settings.oSession.Session.UserFirstName;
                    _user.Lastname = Settings.oSession.Session.UserLastName;
                    _user.JobTitle = Settings.jobTitle;
                    _user.Capitalize = Settings.oSession.Session.UserFirstName.Substring(0, 1).ToUpper() + Settings.oSession.Session.UserLastName.Substring(0, 1).ToUpper();
                }
            }
        }

        public bool LoggedOut
        {
            get { return _loggedOut; }
            set { SetProperty(ref _loggedOut, value); }
        }

        public bool LoggedIn
        {
            get { return _loggedIn; }
            set { SetProperty(ref _loggedIn, value); }
        }

        // Refresh Menu
        public async void RefreshData(IService Service)
        {
            // Delegates to a full rebuild; the Service argument is not used.
            this.AddCategoriesToMenu(true);
        }

        // Add Items to Menu
        public void Add(OptionItem item)
        {
            OptionItems.Add(item);
        }

        public void AddCategoriesToMenu(bool clean)
        {
            // Marks the menu as logged in before any entries are built.
            LoggedIn = true;

            // Add Categories to Menu
            List<OptionItem> Categories = new List<OptionItem>();



                #region Preparing Main Categories

            // My Categories
            Categories.Add(new CategoryOptionItem(new Category(1, "My Leave")) { Parent = 0, Icon = "res:ic_home" });

            // Account Balances
            Categories.Add(new CategoryOptionItem(new Category(2, "Account Balance")) { Parent = 0, Icon = "res:scale_left" });

            // Inbox (communication)
            if (Settings.dynamicSettings.COMMUNICATION.ToLower() == "true" || Settings.dynamicSettings.COMMUNICATION.ToLower() == "")
            {
                Categories.Add(new CategoryOptionItem(new Category(3, "Inbox")) { Parent = 0, Icon = "res:ic_description" });
            }


            // Document Upload
            Categories.Add(new CategoryOptionItem(new Category(4, "Document Upload")) { Parent = 0, Icon = "res:baseline_cloud_upload_black_24pt" });

            // Employee Info (optional)
            if (Settings.dynamicSettings.EMPLOYEE_INFO)
            {
                Categories.Add(new CategoryOptionItem(new Category(5, "Employee Information")) { Parent = 0, Icon = "res:baseline_info_black_24pt" });
            }

            // Setting
            Categories.Add(new CategoryOptionItem(new Category(6, "Settings")) { Parent = 0, Icon = "res:ic_settings" });

            // Provide Feedback
            Categories.Add(new CategoryOptionItem(new Category(7, "Provide Feedback")) { Parent = 0, Icon = "res:ic_feedback_black_24dp" });
               
                #endregion

            // Copy Categories to Settings object
            Settings.Categories = Categories;

            // Build the main menu based the categories
            ObservableCollection<OptionItem> items = new ObservableCollection<OptionItem>();
            // Only entries with Parent 0 go into the visible menu; every entry built above has
            // Parent 0, so all of them are kept.
            foreach (OptionItem item in Categories)
            {
                if (item.Parent == 0) // Add Parent node
                    items.Add(item);
            }

            // Logged in with both optional entries on, the menu has 9 items: the user header
            // first, the 7 categories, then sign-out last.
            if (Settings.LoggedIn)
            {
                items.Insert(0, User);
                items.Add(new SignoutOptionItem() { Icon = "ic_exit_to_app" });
            }

            // Update menu items
            OptionItems.Clear();
            // The property itself raises no notification, so the explicit RaisePropertyChanged
            // that follows is what makes bound views pick up the new collection.
            OptionItems = items;
            RaisePropertyChanged(() => OptionItems);
        }

        // Select Catalogue
        ICommand _catalogSelectedCommand;
        public ICommand CatalogSelectedCommand
        {
            get
            {
                // The command is created on first access and reused after that.
                _catalogSelectedCommand = _catalogSelectedCommand ?? new MvxCommand<OptionItem>(DoSelectCatalog);
                return _catalogSelectedCommand;
            }
        }

        void DoSelectCatalog(OptionItem item)
        {
            // Listeners are told about every tap before any navigation happens.
            if (MenuSelected != null)
                MenuSelected.Invoke(this, new MenuEventArgs(item));

            // Dispatches on the display title, so these strings must match the category names
            // exactly. "My Leave" and any unlisted title only raise MenuSelected.
            switch (item.Title)
            {
                case "Account Balance":
                    ShowViewModel<AccountBalanceViewModel>();
                    break;

                case "Document Upload":
                    ShowViewModel<DocUploadViewModel>();
                    break;

                case "Inbox":
                        ShowViewModel<InboxViewModel>();
                    break;

                case "Settings":
                    ShowViewModel<SettingsViewModel>();
                    break;

                case "Provide Feedback":
                    ShowViewModel<FeedbackViewModel>();
                    break;

                case "Employee Information":
                    ShowViewModel<AccountInformationViewModel>();
                    break;

                case "Sign out":
                    DoSignout();
                    break;

                default:
                    break;
            }

        }

        private MvxCommand _signoutCommand;
        public ICommand SignoutCommand
        {
            get { return _signoutCommand; }
        }

        /// <summary>
        /// The flags are cleared and SignoutSelected is raised before the server call, so the UI
        /// reacts even while the logout is still pending.
        /// </summary>
        async void DoSignout()
        {
            Settings.IsSignedOut = true;
            Settings.LoggedIn = false;

            if (SignoutSelected != null)
                SignoutSelected(this, EventArgs.Empty);

            var result = this._httpService.Logout(Settings.oSession.Session.UsersId);
            await result;
            // This is true once the await above returns normally, so the session is cleared and
            // the login screen opened only after the logout call has finished.
            if (result.IsCompleted)
            {
                Settings.oSession = null;
                this.ShowViewModel<LoginViewModel>();
            }
        }
    }

    /// <summary>
    /// Carries the selected menu item, typed as object, to MenuSelected handlers.
    /// </summary>
    public class MenuEventArgs : EventArgs
    {
        public Object Object { get; private set; }
        public MenuEventArgs(object o)
        {
            this.Object = o;
        }
    }

    // Close tab stack (Panel) and move to root tab
    public class PanelPopToRootPresentationHint : MvxPresentationHint
    {
        /// <summary>
        /// The panel that the presenter should act on; no bundle is passed to the base hint.
        /// </summary>
        public readonly PanelEnum Panel;
        public PanelPopToRootPresentationHint(PanelEnum panel) : base((MvxBundle)null)
        {
            this.Panel = panel;
        }
    }

    /// <summary>
    /// Presentation hint carrying the panel whose root is to be reset.
    /// </summary>
    public class PanelResetRootPresentationHint : MvxPresentationHint
    {
        public readonly PanelEnum Panel;
        public PanelResetRootPresentationHint(PanelEnum panel) : base((MvxBundle)null)
        {
            this.Panel = panel;
        }
    }
}
