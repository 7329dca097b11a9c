/*
 * Inspector pair linking a language to one game object.
 */
using UnityEngine;

public class LanguageObjectMapping : MonoBehaviour {
	public SystemLanguage language;
	public GameObject obj;
}
