// Stand-in for the Unity engine (plain, see README): namespaces the game imports and uses nothing from.
namespace UnityEngine.Assertions
{
    internal static class Placeholder { }
}

namespace UnityEngine.Serialization
{
    internal static class Placeholder { }
}

namespace UnityEngine.Purchasing
{
    internal static class Placeholder { }
}

namespace UnityEngine.Advertisements
{
    internal static class Placeholder { }
}

namespace UnityEngine.Networking.Match
{
    internal static class Placeholder { }
}

namespace UnityEngine.Networking.NetworkSystem
{
    internal static class Placeholder { }
}
