/*
 * Serializable data for one shop entry: name, id, price, required level, model and per-language
 * descriptions.
 */
using System;
[Serializable]
public class shopItem {
	public string name;
	public string id;
	public string description;
	public string frenchDesc;
	public string germanDesc;
	public string spanishDesc;
	public string italianDesc;
	public int price;
	public int requiredLevel;
	public UnityEngine.GameObject model;
	/// <summary>
	/// Being internal, Unity does not serialize it, so it holds only runtime state.
	/// </summary>
	internal bool spawned;
}
