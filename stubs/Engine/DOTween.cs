// Stand-in for DOTween (DG.Tweening): the scripts import the namespace and call nothing of it; a
// namespace is only seen from another assembly when it holds a type, hence this one.
namespace DG.Tweening
{
    internal static class DOTween { }
}
