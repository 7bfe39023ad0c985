/*
 * Builds the settings menu and routes a tapped entry to its screen. The constructor fills
 * OptionItems through AddCategoriesToMenu, which creates the fixed entries and adds a biometrics
 * entry only when IsBiometricsAvailable is true. It stores that list in Settings.Categories and
 * publishes a fresh collection. CatalogSelectedCommand raises MenuSelected with the tapped item,
 * then shows the view model whose case matches the item's Title. Other commands raise
 * MenuButtonSelected or navigate to RootViewModel, and two properties expose the per-platform
 * version labels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {
        #region Data

        readonly IService _httpService;

        #endregion

        #region Methods

        public event EventHandler UpdateViewClientHandler;

        /// <summary>
        /// Replaced as a whole by AddCategoriesToMenu rather than edited in place, so bindings rely
        /// on the property-changed notice raised there.
        /// </summary>
        public ObservableCollection<OptionItem> OptionItems { get; set; }
        public event EventHandler MenuSelected;
        #endregion
        #region ctor
        public SettingsViewModel(IService HttpService, IConnectivity DeviceConnectivity, IDeviceInfo deviceInfo) : base(HttpService, DeviceConnectivity, deviceInfo)
        {
            _httpService = HttpService;
            OptionItems = new ObservableCollection<OptionItem>();
            AddCategoriesToMenu(true);
            PageTitle = "Settings";
        }

        /// <summary>
        /// Produces three entries, or four when IsBiometricsAvailable is true; every entry has
        /// parent 0, a resource icon name and a description.
        /// </summary>
        public async void AddCategoriesToMenu(bool clean)
        {
            var items = new List<OptionItem>
            {
                new CategoryOptionItem(new Category(1, "Password"))
                {
                    Parent = 0, Icon = "res:ic_lock_outline", Description = "You may change your login password here."
                },

                new CategoryOptionItem(new Category(3, "Notifications"))
                {
                    Parent = 0, Icon = "res:ic_notifications_active", Description = "Set up how you get notified by the system."
                },
                new CategoryOptionItem(new Category(3, "Time Zone"))
                {
                    Parent = 0, Icon = "res:ic_timelapse", Description = "Select/update your current time zone."
                },
            };
            // The biometrics entry is appended last, only when available.
            if (IsBiometricsAvailable)
            {
                items.Add(new CategoryOptionItem(new Category(4, "Biometrics Log in"))
                {
                    Parent = 0,
                    Icon = "res:ic_fingerprint",
                    Description = "Set up whether to enable Biometrics feature to make logging in easier."
                });
            }
            // Settings.Categories receives the same list, so both hold the same item instances.
            Settings.Categories = items;
            ObservableCollection<OptionItem> OptionTempItems = new ObservableCollection<OptionItem>();
            foreach (var oitem in items)
            {
                OptionTempItems.Add(oitem);
            }
            // The old collection is emptied first, so views still bound to it show no entries
            // until the notice below points them at the new one.
            OptionItems.Clear();
            OptionItems = OptionTempItems;
            RaisePropertyChanged(() => OptionItems);

        }
        #endregion

        MvxCommand _MenuButtonSelectedCommand { get; set; }

        public event EventHandler MenuButtonSelected;
        public ICommand MenuSelectedCommand
        {
            get
            {
                // Created once on first read; raises MenuButtonSelected only when it has
                // subscribers.
                _MenuButtonSelectedCommand = _MenuButtonSelectedCommand ?? new MvxCommand(() =>
                {
                    if (MenuButtonSelected != null)
                        MenuButtonSelected(this, EventArgs.Empty);

                });

                return _MenuButtonSelectedCommand;
            }
        }
        #region ICommand Methods Region

        MvxCommand<OptionItem> _catalogSelectedCommand;
        public ICommand CatalogSelectedCommand
        {
            get
            {
                // Created on first read and reused; the tapped OptionItem arrives as the command
                // parameter.
                _catalogSelectedCommand = _catalogSelectedCommand ?? new MvxCommand<OptionItem>(DoSelectCatalog);
                return _catalogSelectedCommand;
            }
        }

        /// <summary>
        /// MenuSelected fires before navigation, so subscribers see the item even when its Title
        /// matches no case below.
        /// </summary>
        private void DoSelectCatalog(OptionItem item)
        {
            if (MenuSelected != null)
                MenuSelected(this, new MenuEventArgs(item));
            // Dispatch is by exact, case-sensitive Title text; a Title matching no case navigates
            // nowhere.
            switch (item.Title)
            {
                case "Password":
                    ShowViewModel<SettingsChangePwdViewModel>();
                    break;
                case "Login & Emails":
                    ShowViewModel<SettingsChangeLoginIdViewModel>();
                    break;
                case "Notifications":
                    ShowViewModel<SettingsNotificationsViewModel>();
                    break;
                case "Time Zone":
                    ShowViewModel<SettingsTimeZoneViewModel>();
                    break;
                case "Send Feedback":
                    ShowViewModel<FeedbackViewModel>();
                    break;
                case "Biometrics Log in":
                    ShowViewModel<SettingsBiometricsViewModel>();
                    break;
                default:
                    break;
            }
        }
        #endregion
        /// <summary>
        /// Read-only passthroughs to the version labels held in Settings.
        /// </summary>
        public String AppVersionIOS
        {
            get
            {
                return Settings.IOS_APP_VERSION_LABEL;
            }
        }
        
        public String AppVersionAndroid
        {
            get
            {
                return Settings.ANDROID_APP_VERSION_LABEL;
            }
        }


        MvxCommand _closeCommand;
        public ICommand CloseCommand
        {
            get
            {
                _closeCommand = _closeCommand ?? new MvxCommand(DoClose);
                return _closeCommand;
            }
        }

        /// <summary>
        /// Leaves the settings screen by showing RootViewModel rather than closing this view model.
        /// </summary>
        async void DoClose()
        {
            ShowViewModel<RootViewModel>(PanelEnum.None, true);
        }
    }
}
