// Missing art for the start program's objects: every texture, sound, material, skin, mesh or
// shader field of a script that the scene would have filled gets a blank placeholder named after
// the field; art arrays get the length that the code indexes them with.
using System;
using System.Reflection;
using UnityEngine;

public static class Art
{
	/// <summary>Fills the script's empty art fields. Each (field, length) pair makes that art array
	/// that long; the other art arrays keep their length, or get defaultLength when it is larger.</summary>
	public static T Fill<T>(T script, int defaultLength, params (string field, int length)[] arrays) where T : Component
	{
		for (Type t = script.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsNotSerialized || !f.IsPublic && !f.IsDefined(typeof(SerializeFieldAttribute), true)) continue;
				if (IsArt(f.FieldType))
				{
					if (f.GetValue(script) == null) f.SetValue(script, Blank(f.FieldType, f.Name));
				}
				else if (f.FieldType.IsArray && IsArt(f.FieldType.GetElementType()))
				{
					var old = (Array)f.GetValue(script);
					int length = old == null ? 0 : old.Length;
					foreach (var a in arrays) if (a.field == f.Name) length = a.length;
					length = Math.Max(length, defaultLength);
					Array art = Array.CreateInstance(f.FieldType.GetElementType(), length);
					for (int i = 0; i < length; i++)
						art.SetValue(old != null && i < old.Length && old.GetValue(i) != null ? old.GetValue(i) : Blank(art.GetType().GetElementType(), f.Name + i), i);
					f.SetValue(script, art);
				}
			}
		return script;
	}

	public static T Fill<T>(T script, params (string field, int length)[] arrays) where T : Component
	{
		return Fill(script, 0, arrays);
	}

	static bool IsArt(Type t)
	{
		return typeof(Texture).IsAssignableFrom(t) || t == typeof(AudioClip) || t == typeof(Material) || t == typeof(GUISkin) || t == typeof(Mesh) || t == typeof(Shader);
	}

	/// <summary>A blank asset of that kind, named.</summary>
	public static UnityEngine.Object Blank(Type t, string name)
	{
		UnityEngine.Object o;
		if (t == typeof(RenderTexture)) o = new RenderTexture();
		else if (typeof(Texture).IsAssignableFrom(t)) o = new Texture2D(1, 1);
		else if (t == typeof(AudioClip)) o = new AudioClip();
		else if (t == typeof(Material)) o = new Material((Shader)null);
		else if (t == typeof(GUISkin)) o = new GUISkin();
		else if (t == typeof(Mesh)) o = new Mesh();
		else o = new Shader();
		o.name = name;
		return o;
	}
}
