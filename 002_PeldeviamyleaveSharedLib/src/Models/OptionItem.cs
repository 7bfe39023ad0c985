/*
 * Holds the entries of the side menu and the settings list. There are three kinds: a plain
 * OptionItem, an entry tied to an immutable Category whose title it copies, and a sign-out entry
 * with a fixed title.
 */
namespace Peldevia.myleave.SharedLib.Models
{
    /// <summary>
    /// An entry of the side menu or the settings list; screens route on its Title.
    /// </summary>
    public class OptionItem
    {
        public string Title { get; set; }
        public int Parent { get; set; }
        public string Icon { get; set; }
        public string Description { get; set; }
    }

    public class Category
    {
        public int Id { get; }
        public string Title { get; }

        public Category(int id, string title)
        {
            Id = id;
            Title = title;
        }
    }

    public class CategoryOptionItem : OptionItem
    {
        public Category Category { get; }

        public CategoryOptionItem(Category category)
        {
            Category = category;
            // Title is copied from the category once, here, and is not kept in step with it
            // afterwards.
            Title = category.Title;
        }
    }

    public class SignoutOptionItem : OptionItem
    {
        public SignoutOptionItem()
        {
            // This fixed title is what sets the sign-out entry apart from the others by Title.
            Title = "Sign out";
        }
    }
}
