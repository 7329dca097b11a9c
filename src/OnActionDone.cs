/// <summary>
/// Parameterless callback like ActionDone, but a separate, non-interchangeable delegate type.
/// </summary>
public delegate void OnActionDone();
