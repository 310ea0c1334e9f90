// Stand-in for the DOTween library's namespace, which the scripts import and never use.
namespace DG.Tweening
{
    internal class Placeholder { }
}
