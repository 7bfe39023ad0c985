// The stand-in device's screen as text: the top dialog if any, else the top activity (its action bar title and
// menu, then one line per visible view that has an id or text, list rows with their index), then what appeared
// since the last look: toasts, notifications, addresses the browser opened, crashes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Navigation;
using Google.Android.Material.Tabs;
using Plugin.Fingerprint;

namespace StandIn
{
    public partial class Phone
    {
        private int browserBase, shownToasts, shownNotifications, shownAddresses, shownErrors;

        // Addresses the browser was asked to open since this phone started.
        public List<string> OpenedAddresses
        {
            get
            {
                lock (Xamarin.Essentials.Browser.Opened)
                    return Xamarin.Essentials.Browser.Opened.Skip(browserBase).Select(u => u.ToString()).ToList();
            }
        }

        public string Show() => Ui.Invoke(() =>
        {
            var text = new StringBuilder();
            var top = Top;
            if (Pending != null)
                text.AppendLine("external " + (Pending.Intent.Action ?? "activity") + " (answer: file PATH, or back)");
            else if (InBackground || top == null)
                text.AppendLine("home screen");
            else if (TopDialog != null)
            {
                text.AppendLine("dialog");
                Render(TopDialog.Window.Decor, text);
            }
            else
            {
                var bar = (top as AppCompatActivity)?.SupportActionBar;
                bool barShown = bar != null && bar.Toolbar.Window == top.Window && bar.Toolbar.IsShown;
                text.AppendLine("screen " + top.GetType().Name + (barShown ? " " + Quote(bar.Toolbar.Title) : ""));
                if (barShown && bar.HomeAsUp)
                    text.AppendLine("menu home");
                foreach (var item in top.OptionsMenu?.Items.Where(i => i.Visible) ?? Enumerable.Empty<OptionMenuItem>())
                    text.AppendLine("menu " + Name(item.ItemId) + " " + Quote(item.Title));
                Render(top.Window.Decor, text);
            }
            var prompt = CrossFingerprint.Sensor.Prompt;
            if (prompt != null)
                text.AppendLine("fingerprint " + Quote(prompt.Title) + " " + Quote(prompt.Reason));
            lock (Toasts)
                foreach (var t in Toasts.Skip(shownToasts))
                    text.AppendLine("toast " + Quote(t));
            shownToasts = Toasts.Count;
            lock (Notifications)
                foreach (var n in Notifications.Skip(shownNotifications))
                    text.AppendLine("notification " + Quote(n.Title) + " " + Quote(n.Body));
            shownNotifications = Notifications.Count;
            var addresses = OpenedAddresses;
            foreach (var a in addresses.Skip(shownAddresses - browserBase))
                text.AppendLine("browser " + a);
            shownAddresses = browserBase + addresses.Count;
            lock (Errors)
                foreach (var e in Errors.Skip(shownErrors))
                    text.AppendLine("error " + e.GetType().Name + ": " + e.Message);
            shownErrors = Errors.Count;
            return text.ToString();
        });

        private void Render(View root, StringBuilder text)
        {
            foreach (var view in Shown(root).Skip(1))
            {
                var line = Describe(view);
                if (line != null)
                    text.AppendLine(line);
                RenderRows(view, "", text);
                if (view is NavigationView nav)
                    foreach (var item in nav.Items.Where(i => i.Visible))
                        text.AppendLine(Name(item.ItemId) + " MenuItem " + Quote(item.Title) + (item.Checked ? " [x]" : ""));
            }
        }

        // A list's rows, then the rows of the lists inside each row, as "list[0].inner[1]".
        private static void RenderRows(View view, string prefix, StringBuilder text)
        {
            var rows = Rows(view);
            for (int i = 0; i < rows.Count; i++)
            {
                var name = prefix + Name(view.Id) + "[" + i + "]";
                text.AppendLine(name + " " + rows[i]);
                if (view is RecyclerView list)
                    foreach (var inner in Shown(list.Children[i]).Skip(1).Where(v => v is RecyclerView))
                        RenderRows(inner, name + ".", text);
            }
        }

        // The views on the screen under root, in order; lists stop at their rows.
        private static IEnumerable<View> Shown(View root)
        {
            if (root.Visibility != ViewStates.Visible)
                yield break;
            yield return root;
            if (root is ViewGroup group && !IsList(group))
                foreach (var child in group.ShownChildren.ToList())
                    foreach (var v in Shown(child))
                        yield return v;
        }

        private static IEnumerable<View> All(View root) =>
            new[] { root }.Concat(root is ViewGroup g ? g.Children.SelectMany(All) : Enumerable.Empty<View>());

        private static bool IsList(View view) => view is RecyclerView || view is AdapterView || view is TabLayout;

        private static string Describe(View view)
        {
            var text = (view as TextView)?.Text;
            var state = view.ScreenState;
            if (view.Id == View.NoId && string.IsNullOrEmpty(text) && state == null)
                return null;
            var line = Name(view.Id) + " " + view.GetType().Name;
            if (view is TextView tv)
            {
                bool secret = view.LayoutAttributes.TryGetValue("android:inputType", out var input) && input.IndexOf("password", StringComparison.OrdinalIgnoreCase) >= 0;
                line += " " + Quote(secret ? new string('*', text.Length) : text);
                if (text.Length == 0 && tv.Hint != null)
                    line += " hint " + Quote(tv.Hint);
                line += string.Concat((tv.CompoundDrawables ?? new int[0]).Where(i => i != 0).Select(i => " icon " + Name(i)));
            }
            if (view is CompoundButton box)
                line += box.Checked ? " [x]" : " [ ]";
            if (view is ViewPager pager && pager.Adapter != null)
                line += " page " + (pager.CurrentItem + 1) + "/" + pager.Adapter.Count;
            if (state != null)
                line += " " + state;
            if (!view.Enabled)
                line += " (disabled)";
            return line;
        }

        private static List<string> Rows(View view)
        {
            switch (view)
            {
                case RecyclerView list:
                    return list.Children.Select(Texts).ToList();
                case Spinner spinner:
                    var adapter = spinner.Adapter;
                    return Enumerable.Range(0, adapter?.Count ?? 0).Select(i => Texts(adapter.GetDropDownView(i, null, spinner)) + (i == spinner.SelectedItemPosition ? " [x]" : "")).ToList();
                case AdapterView list:
                    return list.Children.Select(Texts).ToList();
                case TabLayout tabs:
                    return tabs.Tabs.Select((t, i) => Quote(t) + (i == tabs.Pager.CurrentItem ? " [x]" : "")).ToList();
                default:
                    return new List<string>();
            }
        }

        private static string Texts(View row) =>
            string.Join(" ", Shown(row).OfType<TextView>().Where(t => t.Text.Length > 0).Select(t => Quote(t.Text)));

        private static string Name(int id)
        {
            if (id == View.NoId)
                return "-";
            try
            {
                return new Resources().GetResourceEntryName(id);
            }
            catch (Resources.NotFoundException)
            {
                return "#" + id;
            }
        }

        private static string Quote(string s) => "\"" + (s ?? "").Replace("\n", "\\n") + "\"";
    }
}
