// The index of GameEngine.controllers: 0 portrait or square, 1 landscape (TV).
public enum GuiType
{
	MOBILE,
	TV
}
