// Stand-in for the namespaces of outside SDKs the game names only in `using` lines: Facebook, SmartLocalization,
// Boomlagoon.JSON and DG.Tweening. None of their types is used; each holds one internal marker class only because
// a namespace with no type does not exist in the compiled assembly for `using` lines in other assemblies.
namespace Facebook
{
	internal static class NamespaceMarker { }
}

namespace SmartLocalization
{
	internal static class NamespaceMarker { }
}

namespace Boomlagoon.JSON
{
	internal static class NamespaceMarker { }
}

namespace DG.Tweening
{
	internal static class NamespaceMarker { }
}
