// Stands in for EZ GUI's buttons (UIButton, UIButton3D), IUIObject and EZValueChangedDelegate: Press() calls the
// button's method by name on its script, as a tap on the button would, then its change delegate.
using UnityEngine;

public interface IUIObject
{
}

public delegate void EZValueChangedDelegate(IUIObject obj);

public abstract class ControlBase : MonoBehaviour, IUIObject
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	EZValueChangedDelegate changeDelegate;

	public void AddValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate += del; }

	public void Press()
	{
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0);
		if (changeDelegate != null)
			changeDelegate(this);
	}
}

public class UIButton : ControlBase
{
	public enum CONTROL_STATE { NORMAL, OVER }

	CONTROL_STATE state;

	public void SetControlState(CONTROL_STATE s) { state = s; }
}

public class UIButton3D : ControlBase
{
}
