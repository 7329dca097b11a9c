/// <summary>
/// Callback that hands a single bool to its handler when invoked.
/// </summary>
public delegate void OnBoolActionDone(bool flag);
