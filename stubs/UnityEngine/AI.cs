// Stand-in for the engine's navigation namespace, which the scripts import and never use.
namespace UnityEngine.AI
{
    internal class Placeholder { }
}
