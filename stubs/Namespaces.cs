// Stand-in for PathologicalGames (PoolManager), HighlightingSystem and UnityEngine.Events: src only imports them, and a using directive needs each namespace to hold a type, so each has one internal placeholder.
namespace PathologicalGames
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace HighlightingSystem
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.Events
{
    internal static class NamespacePlaceholder
    {
    }
}
