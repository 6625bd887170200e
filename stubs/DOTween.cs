// Stand-in for DOTween, the tween package: HeaderFooter only names its namespace.
namespace DG.Tweening
{
}
