/*
 * Serializable wrapper holding one page name for Unity to serialize.
 */
using UnityEngine;

[System.Serializable]
public class OpenPageName {
	public string pageName;
}
