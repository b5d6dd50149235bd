// Stand-ins for namespaces the scripts import but take nothing from (Pathfinding's ClipperLib and the
// engine's UnityEngine.Serialization); an empty namespace satisfies a using only in the same compilation.
namespace Pathfinding.ClipperLib
{
}

namespace UnityEngine.Serialization
{
}
