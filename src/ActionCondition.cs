/*
 * Abstract Unity component contract: reports whether a condition holds and can be marked started.
 */
using UnityEngine;

public abstract class ActionCondition : MonoBehaviour {

    public abstract bool isFullfilled ();

    public abstract void setStarted ();

}
