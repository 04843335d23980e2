// Stands in for the Unity namespaces the scripts name in using lines but take nothing from.
namespace UnityEngine.SceneManagement
{
}

namespace UnityEngine.Advertisements
{
}

namespace UnityEngine.AI
{
}
