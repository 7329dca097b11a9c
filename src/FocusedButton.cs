/*
 * Scales a button up while it is focused and back down when it loses focus, over about a fifth of
 * a second, and puts a UIButton in its over or normal state. showFocus records the start and
 * target scales and resets showTime, which Update then advances until it reaches 1. Presses are
 * routed to whichever handler the button has, and handlePress only acts while focused.
 */
using UnityEngine;

public class FocusedButton : MonoBehaviour {

    public Vector3 focusedScale = new  Vector3(1.2f, 1.2f, 1f);
    protected Vector3 defocusedScale = new Vector3(1f, 1f, 1f);
    protected UIButton button;
    protected UIButton3D button3d;
    protected bool focused;
    protected FocusedState fstate;
    protected Vector3 destScale;
    protected Vector3 startScale;
    protected EZValueChangedDelegate pressDelegate;

    protected float showSpeed = 5f;
    /// <summary>
    /// Starts at 1 so Update leaves the scale alone until the first showFocus call resets it to 0.
    /// </summary>
    protected float showTime = 1f;
    public bool handleScale = true;

    void Awake() {
        button = GetComponent<UIButton>();
        button3d = GetComponent<UIButton3D>();
    }

    public bool isFocused() {
        return focused;
    }

    public virtual void showFocus(bool flag) {
        if (focused != flag) {
            focused = flag;
            if (flag) {
                fstate = FocusedState.BringingIn;
                destScale = focusedScale;
            } else {
                fstate = FocusedState.BringingOut;
                destScale = defocusedScale;
            }

            startScale = transform.localScale;

            showTime = 0f;

            if (button != null) {
                if (focused) {
                    button.SetControlState(UIButton.CONTROL_STATE.OVER);
                } else {
                    button.SetControlState(UIButton.CONTROL_STATE.NORMAL);
                }
            }
        }
    }

    void Update() {
        if (handleScale && showTime < 1) {
            // With a zero frame delta (time paused) it advances 0.05 × 5 = 0.25 per frame, so the
            // scaling still ends after four frames.
            if (Time.deltaTime != 0)
                showTime += Time.deltaTime * showSpeed;
            else
                showTime += 0.05f * showSpeed;
            transform.localScale = Vector3.Lerp(startScale, destScale, showTime);
        }
    }

    public void setDelegate(EZValueChangedDelegate deleg) {
        pressDelegate = deleg;
    }

    public void handlePressInternal() {
        // Priority goes to the UIButton's named method, then the UIButton3D's, then the delegate
        // from setDelegate; the delegate path needs a UIButton.
        if (button != null && button.scriptWithMethodToInvoke != null && button.methodToInvoke != null) {
            button.scriptWithMethodToInvoke.Invoke(button.methodToInvoke, 0);
        } else if (button3d != null && button3d.scriptWithMethodToInvoke != null && button3d.methodToInvoke != null) {
            button3d.scriptWithMethodToInvoke.Invoke(button3d.methodToInvoke, 0);
        } else if (button != null && pressDelegate != null) {
            pressDelegate(button);
        }
    }

    public void handlePress() {
        if (focused)
            handlePressInternal();
    }
}
