// Stands in for EZ GUI's buttons (UIButton, UIButton3D), IUIObject and EZValueChangedDelegate: Press() calls the
// button's method by name on its script, as a tap on the button would.
using UnityEngine;

public interface IUIObject
{
}

public delegate void EZValueChangedDelegate(IUIObject obj);

public abstract class ControlBase : MonoBehaviour, IUIObject
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	public void Press()
	{
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0);
	}
}

public class UIButton : ControlBase
{
	public enum CONTROL_STATE { NORMAL, OVER }

	public void SetControlState(CONTROL_STATE s) { }
}

public class UIButton3D : ControlBase
{
}
