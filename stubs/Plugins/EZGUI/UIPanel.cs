// Stands in for EZ GUI's UIPanelBase and UIPanel: BringIn shows the panel, Dismiss hides it when deactivateAllOnDismiss
// is set (the transitions themselves are not played).
using UnityEngine;

public class UIPanelBase : MonoBehaviour
{
	public bool deactivateAllOnDismiss;

	public virtual void BringIn() { gameObject.SetActive(true); }

	public virtual void Dismiss()
	{
		if (deactivateAllOnDismiss)
			gameObject.SetActive(false);
	}
}

public class UIPanel : UIPanelBase
{
}
