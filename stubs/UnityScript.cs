// Stand-in for the UnityScript runtime pieces that src/ uses: the dynamic Array of
// UnityScript.Lang, UnityBuiltins.parseInt and the Boo.Lang namespace. Written for this project
// from what src/ calls.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	/// <summary>A growable list of any values, as UnityScript's Array.</summary>
	public class Array
	{
		readonly List<object> items = new List<object>();
		public int length { get { return items.Count; } }
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }
		public void Add(object value) { items.Add(value); }
		public void RemoveAt(int index) { items.RemoveAt(index); }
		public void Clear() { items.Clear(); }
	}
}

namespace Boo.Lang
{
	/// <summary>Boo's runtime namespace; src/ imports it and uses nothing from it.</summary>
	internal static class Builtins { }
}

public static class UnityBuiltins
{
	public static int parseInt(string value) { return int.Parse(value, System.Globalization.CultureInfo.InvariantCulture); }
}
