// Stand-in for DOTween: the game's scripts import the namespace DG.Tweening and call nothing from it.
namespace DG.Tweening
{
    public static class DOTween { }
}
