// Namespaces that files import without taking anything from them; C# needs one type in each.
namespace SharedLib
{
    internal class Placeholder { }
}

namespace Peldevia.myleave.SharedLib.Helpers.Utils
{
    internal class Placeholder { }
}

namespace Peldevia.myleave.SharedLib.ServiceHelpers
{
    internal class Placeholder { }
}

namespace Peldevia.myleave.SharedLib.Models.LocData
{
    internal class Placeholder { }
}

namespace Peldevia.myleave.SharedLib.Models.API
{
    internal class Placeholder { }
}

namespace Peldevia.myleave.SharedLib.Services.API
{
    internal class Placeholder { }
}

namespace Peldevia.myleave.SharedLib.Permissions
{
    internal class Placeholder { }
}

namespace Peldevia.myleave.SharedLib.Calendars
{
    internal class Placeholder { }
}
