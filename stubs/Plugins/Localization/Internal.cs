// Stands in for the namespace GameToolkit.Localization.Internal, which the game imports but uses nothing from.
namespace GameToolkit.Localization.Internal
{
	internal class Placeholder { }
}
