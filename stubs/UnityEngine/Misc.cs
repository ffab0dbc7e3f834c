// Stand-in for the Unity 4 engine: attributes, enums, SystemInfo, LayerMask and the data-only assets (Mesh, Material, Texture2D).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public enum RuntimePlatform
	{
		Android = 11, LinuxPlayer = 13
	}

	public enum KeyCode
	{
		A = 97, D = 100, E = 101, R = 114
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Both values are fixed here; Unity reports the real device model and an identifier for
		/// each device.
		/// </summary>
		public static string deviceModel => "Desktop";
		public static string deviceUniqueIdentifier => "0000000000000000";
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5
		};
		public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out int l) ? l : -1;
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		internal Texture2D() { }
	}

	public class Material : Object
	{
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Texture mainTexture { get => textures.TryGetValue("_MainTex", out Texture t) ? t : null; set => SetTexture("_MainTex", value); }
		public void SetTexture(string propertyName, Texture texture) => textures[propertyName] = texture;
		internal override Object CloneAsset()
		{
			var m = (Material)base.CloneAsset();
			m.textures = new Dictionary<string, Texture>(textures);
			return m;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
	}
}
