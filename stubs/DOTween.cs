// Stand-in for the DOTween library (DG.Tweening): LevelBorder only names its namespace.
namespace DG.Tweening
{
}
