// Stand-in for Android's menus: IMenu / IMenuItem and MenuInflater, which reads a menu XML from
// Resources/menu/ (items, also inside groups, with id, title, visible and checked).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Android.Views
{
    public partial interface IMenuItem
    {
        int ItemId { get; }

        IMenuItem SetChecked(bool @checked);

        IMenuItem SetVisible(bool visible);
    }

    public partial interface IMenu
    {
        IMenuItem FindItem(int id);
    }

    internal sealed class OptionMenuItem : Java.Lang.Object, IMenuItem
    {
        public int ItemId { get; set; }

        public string Title { get; set; }

        public bool Visible { get; set; } = true;

        public bool Checked { get; set; }

        public IMenuItem SetChecked(bool @checked)
        {
            Checked = @checked;
            return this;
        }

        public IMenuItem SetVisible(bool visible)
        {
            Visible = visible;
            return this;
        }
    }

    internal sealed class OptionMenu : Java.Lang.Object, IMenu
    {
        public readonly List<OptionMenuItem> Items = new List<OptionMenuItem>();

        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
    }

    public partial class MenuInflater : Java.Lang.Object
    {
        public MenuInflater(Context context)
        {
        }

        /// <summary>
        /// Items inside submenus are added to the same flat list here, and any IMenu other than
        /// this stub's menu fails the cast. Android builds submenus and fills any menu.
        /// </summary>
        public void Inflate(int menuRes, IMenu menu)
        {
            XNamespace android = AttributeSet.AndroidNs;
            foreach (var e in XDocument.Load(Resources.FileOf(menuRes, "menu")).Descendants("item"))
                ((OptionMenu)menu).Items.Add(new OptionMenuItem
                {
                    ItemId = e.Attribute(android + "id") != null ? Resources.Reference((string)e.Attribute(android + "id")) : 0,
                    Title = Resources.Text((string)e.Attribute(android + "title")),
                    Visible = (string)e.Attribute(android + "visible") != "false",
                    Checked = (string)e.Attribute(android + "checked") == "true"
                });
        }
    }
}
