// Stand-in for UnityScript.Lang.UnityBuiltins and UnityScript.Lang.Extensions, the global functions
// and extension properties of compiled UnityScript. Only the members the game's scripts call.
using System;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		// As in UnityScript, the whole string must be an integer; anything else throws.
		public static int parseInt(string value)
		{
			return int.Parse(value);
		}
	}

	public static class Extensions
	{
		// UnityScript's `array.length` on a built-in array.
		public static int get_length(System.Array a)
		{
			return a.Length;
		}
	}
}
