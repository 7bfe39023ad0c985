// Namespaces that files import without taking anything from them.
namespace Peldevia.myleave.Droid.Converters
{
}

namespace Peldevia.myleave.Droid.Views
{
}
