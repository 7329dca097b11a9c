/// <summary>
/// Parameterless callback with no result; Movable takes one as its move-finished handler.
/// </summary>
public delegate void ActionDone();
