// Stand-in: the Unity namespaces that src/ names in using lines and takes nothing from. A namespace
// with no type does not cross an assembly, so src/src.csproj compiles this file too.
namespace UnityEngine.UI { }
namespace UnityEngine.SceneManagement { }
