/*
 * Hands out content prefabs for one content type: with several prefabs it cycles through them in
 * order, otherwise it returns the first.
 */
using UnityEngine;

public class CellContentFactory : MonoBehaviour
{
    public CellContentType contentType;
    public CellContent[] contentPrefabs;
    public bool isRandom = true;
    protected int nextIndex = 0;

    /// <summary>
    /// Example with three prefabs: calls return indices 0, 1, 2, 0 and so on; an empty array
    /// throws.
    /// </summary>
    public virtual CellContent getContent() {
        if (contentPrefabs.Length > 1)
        {
            CellContent ret = contentPrefabs[nextIndex];
            nextIndex = (nextIndex + 1) % contentPrefabs.Length;
            return ret;
        }
        return contentPrefabs[0];
    }

    public virtual void init() {
        //NOTHING HERE
    }
}
