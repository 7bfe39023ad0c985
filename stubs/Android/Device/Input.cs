// The stand-in device's input: a person's commands (tap, type, check, select, menu, back, home, open, network,
// finger, push, file), each run on the UI thread as the phone's touch screen, keys and sensors would, and the command
// line the start example reads.
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Navigation;
using Google.Android.Material.Tabs;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;

namespace StandIn
{
    public partial class Phone
    {
        // Platform hooks: a push to the app's messaging service and receivers; the result Intent of a file
        // given to the pending external request.
        partial void DeliverPush(string title, string body, ref bool delivered);

        partial void AnswerFile(ExternalRequest request, string path, ref Intent result);

        // A view on the screen (the top dialog, else the top activity) by its id name; "list[2].id" is the view
        // in row 2 of a list.
        public View Find(string id) => Ui.Invoke(() => FindOn(TopDialog?.Window.Decor ?? Top?.Window.Decor, id));

        private View FindOn(View root, string id)
        {
            int dot = id.LastIndexOf('.'), open = id.LastIndexOf('[', Math.Max(dot, 0));
            if (dot > open && open > 0 && root != null)
                root = Row(FindOn(root, id.Substring(0, open)), int.Parse(id.Substring(open + 1, dot - open - 2)));
            var number = Resources.Find("id", id.Substring(dot + 1));
            return root == null || number == null ? null : Shown(root).FirstOrDefault(v => v.Id == number);
        }

        private static View Row(View list, int row) => list is RecyclerView || list is AdapterView ? ((ViewGroup)list).Children.ElementAtOrDefault(row) : null;

        private View Require(string id)
        {
            if (InBackground || Pending != null || Top == null)
                throw new InvalidOperationException("The app is not on the screen.");
            var view = FindOn(TopDialog?.Window.Decor ?? Top.Window.Decor, id);
            if (view == null)
            {
                var dialog = TopDialog;
                if (dialog != null && FindOn(Top.Window.Decor, id) != null)
                {
                    if (dialog.CanceledOnTouchOutside)
                        dialog.Cancel();
                    return null;
                }
                throw new InvalidOperationException("No view '" + id + "' on the screen.");
            }
            return view;
        }

        // A finger down and up on the view, through the activity's touch dispatch (a dialog takes its own).
        private void Touch(View view)
        {
            bool inDialog = view.Window != Top.Window;
            foreach (var action in new[] { MotionEventActions.Down, MotionEventActions.Up })
            {
                var e = new MotionEvent(action, view);
                if (inDialog)
                    view.OnTouch(e);
                else
                    Top.DispatchTouchEvent(e);
            }
        }

        public void Tap(string id, int? row = null) => Ui.Invoke(() =>
        {
            var view = Require(id);
            if (view == null)
                return;
            if (row == null)
            {
                Touch(view);
                return;
            }
            int r = row.Value;
            switch (view)
            {
                case RecyclerView list:
                    Touch(list.FindViewHolderForAdapterPosition(r)?.ItemView ?? throw new InvalidOperationException(id + " has no row " + r + "."));
                    break;
                // A Spinner row is selected straight away here; on Android a tap opens the
                // spinner's dropdown, and a second tap on the row selects it.
                case Spinner _:
                case ViewPager _:
                case TabLayout _:
                    Choose(view, r);
                    break;
                case AdapterView list:
                    var child = list.GetChildAt(r) ?? throw new InvalidOperationException(id + " has no row " + r + ".");
                    // A row of an AdapterView gets PerformItemClick directly, not a touch through
                    // the list, so the list's own touch handling and the row's pressed state are
                    // skipped, unlike a finger on a device.
                    if (list.Enabled)
                        list.PerformItemClick(child, r, list.RawAdapter.GetItemId(r));
                    break;
                default:
                    throw new InvalidOperationException(id + " has no rows.");
            }
        });

        public void Type(string id, string text) => Ui.Invoke(() =>
        {
            var view = Require(id);
            if (view == null)
                return;
            var field = view as EditText ?? throw new InvalidOperationException(id + " is not a text field.");
            Touch(field);
            // The whole text is set at once, which replaces what the field held and raises
            // TextChanged once with start 0; typing on a device inserts at the cursor, one key at
            // a time.
            if (field.Enabled && view.IsShown)
                field.Text = text;
        });

        public void Check(string id, bool on) => Ui.Invoke(() =>
        {
            var view = Require(id);
            if (view == null)
                return;
            var box = view as CompoundButton ?? throw new InvalidOperationException(id + " cannot be checked.");
            if (box.Checked != on)
                Touch(box);
        });

        public void Select(string id, int row) => Ui.Invoke(() =>
        {
            var view = Require(id);
            if (view != null)
                Choose(view, row);
        });

        private void Choose(View view, int row)
        {
            if (!view.Enabled)
                return;
            switch (view)
            {
                case Spinner spinner when row >= 0 && row < (spinner.RawAdapter?.Count ?? 0):
                    spinner.SetSelection(row);
                    break;
                case ViewPager pager when row >= 0 && row < (pager.Adapter?.Count ?? 0):
                    pager.CurrentItem = row;
                    break;
                case TabLayout tabs when tabs.Pager != null && row >= 0 && row < tabs.Tabs.Count():
                    tabs.Pager.CurrentItem = row;
                    break;
                default:
                    throw new InvalidOperationException("No row " + row + " to select.");
            }
        }

        // An item of the drawer or the options menu, or "home" (the action bar's up / menu button).
        public void Menu(string id) => Ui.Invoke(() =>
        {
            if (InBackground || Pending != null || Top == null || TopDialog != null)
                throw new InvalidOperationException("No menu on the screen.");
            var top = Top;
            var number = Resources.Find("id", id);
            var nav = All(top.Window.Decor).OfType<NavigationView>().FirstOrDefault(n => n.Items.Any(i => i.ItemId == number && i.Visible));
            var option = top.OptionsMenu?.Items.FirstOrDefault(i => i.ItemId == number && i.Visible);
            if (nav != null)
                nav.Select(nav.Items.First(i => i.ItemId == number));
            else if (option != null)
                top.OnOptionsItemSelected(option);
            else if (id == "home")
                top.OnOptionsItemSelected(new OptionMenuItem { ItemId = Android.Resource.Id.Home });
            else
                throw new InvalidOperationException("No menu item '" + id + "'.");
        });

        // The back key: answers a pending external request with "canceled", cancels a cancelable dialog, else
        // goes to the top activity (key down, then key up calls OnBackPressed when the activity tracked it).
        public void Back() => Ui.Invoke(() =>
        {
            if (Pending != null)
            {
                Answer(Result.Canceled, null);
                return;
            }
            var top = Top;
            if (InBackground || top == null)
                return;
            var dialog = TopDialog;
            if (dialog != null)
            {
                if (dialog.Cancelable)
                    dialog.Cancel();
                return;
            }
            var down = new KeyEvent(KeyEventActions.Down, Keycode.Back);
            // No key-up event reaches OnKeyUp here: OnBackPressed is called straight after a
            // tracked key down. On Android it is the activity's OnKeyUp that makes that call, so
            // in this stub an OnKeyUp override never sees the back key.
            if (top.OnKeyDown(Keycode.Back, down) && down.Tracking && TopDialog == null && Top == top)
                top.OnBackPressed();
        });

        // The home key: the app's task goes to the background.
        public void Home() => Ui.Invoke(() =>
        {
            InBackground = true;
            Settle(Enumerable.Empty<Activity>());
        });

        // The app's icon on the home screen: brings its task back to the front, or launches the MainLauncher activity.
        public void Open() => Ui.Invoke(() =>
        {
            if (Activities.Count == 0)
                App.StartActivity(new Intent(App, launcher) { Action = Intent.ActionMain }.AddFlags(ActivityFlags.NewTask));
            else if (InBackground)
            {
                InBackground = false;
                Settle(Enumerable.Empty<Activity>());
            }
        });

        public void Network(bool on) => Cheesebaron.MvxPlugins.Connectivity.MachineConnectivity.Connected = on;

        // A touch on a shown prompt returns once the app has taken it, so that waiting sees the app's answer.
        public void Finger(string result)
        {
            var prompt = CrossFingerprint.Sensor.Prompt;
            CrossFingerprint.Sensor.Touch(
                result == "ok" ? FingerprintAuthenticationResultStatus.Succeeded : result == "fail" ? FingerprintAuthenticationResultStatus.Failed : result == "cancel" ? FingerprintAuthenticationResultStatus.Canceled : throw new ArgumentException("finger ok|fail|cancel"));
            if (prompt != null)
                SpinWait.SpinUntil(() => CrossFingerprint.Sensor.Prompt != prompt, 5000);
        }

        public void Push(string title, string body)
        {
            bool delivered = false;
            DeliverPush(title, body, ref delivered);
            if (!delivered)
                throw new InvalidOperationException("This phone cannot receive pushes.");
        }

        // Answers the pending file picker or camera with a file.
        public void File(string path) => Ui.Invoke(() =>
        {
            if (Pending == null)
                throw new InvalidOperationException("Nothing asks for a file.");
            Intent result = null;
            AnswerFile(Pending, System.IO.Path.GetFullPath(path), ref result);
            if (result == null)
                throw new InvalidOperationException("This phone cannot give files.");
            Answer(Result.Ok, result);
        });

        private void Answer(Result result, Intent data)
        {
            Pending.Activity.PendingResults.Add((Pending.RequestCode, result, data));
            Pending = null;
            Settle(Enumerable.Empty<Activity>());
        }

        // Runs one command line of the start example; returns what it prints.
        public string Run(string line)
        {
            var words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string Arg(int i) => words.Length > i ? words[i] : throw new ArgumentException("Missing argument: " + line);
            try
            {
                switch (words.Length > 0 ? words[0] : "")
                {
                    case "show":
                        return Show();
                    case "type":
                        Type(Arg(1), words.Length > 2 ? words[2] : "");
                        break;
                    case "tap":
                        Tap(Arg(1), words.Length > 2 ? int.Parse(words[2]) : (int?)null);
                        break;
                    case "check":
                        Check(Arg(1), Arg(2) == "on");
                        break;
                    case "select":
                        Select(Arg(1), int.Parse(Arg(2)));
                        break;
                    case "menu":
                        Menu(Arg(1));
                        break;
                    case "back":
                        Back();
                        break;
                    case "wait":
                        return WaitIdle() ? "" : "still busy";
                    case "home":
                        Home();
                        break;
                    case "open":
                        Open();
                        break;
                    case "network":
                        Network(Arg(1) == "on");
                        break;
                    case "finger":
                        Finger(Arg(1));
                        break;
                    case "push":
                        var text = line.Trim().Substring(4).Split(new[] { '|' }, 2);
                        Push(text[0].Trim(), text.Length > 1 ? text[1].Trim() : "");
                        break;
                    case "file":
                        File(line.Trim().Substring(4).Trim());
                        break;
                    case "quit":
                        Quit();
                        break;
                    default:
                        return "commands: show, type ID TEXT, tap ID [ROW], check ID on|off, select ID ROW, menu ID, back, home, open, wait, network on|off, finger ok|fail|cancel, push TITLE | BODY, file PATH, quit";
                }
                return "";
            }
            catch (Exception e)
            {
                return "error: " + e.Message;
            }
        }
    }
}
