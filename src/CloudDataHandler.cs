using UnityEngine;

/// <summary>
/// Holder for the cloud save link that PlayerVals.cloudHandler refers to; nothing uses it yet.
/// </summary>
public class CloudDataHandler : MonoBehaviour
{
}
