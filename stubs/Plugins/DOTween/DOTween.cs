// Stands in for DOTween (namespace DG.Tweening): the game only imports the namespace and uses nothing from it.
namespace DG.Tweening
{
	internal class Placeholder { }
}
