/*
 * Serializable grouping of a name with a UI Text and its RectTransform.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class textClass {
	public string name;
	public Text text;
	public RectTransform rect;
}
