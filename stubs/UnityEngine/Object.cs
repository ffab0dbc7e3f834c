// Stand-in for the Unity 4 engine: UnityEngine.Object (null semantics, Instantiate, Destroy) and field serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string m_Name = "";
		internal bool destroyed;

		public virtual string name { get => m_Name; set => m_Name = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override int GetHashCode() => id;
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static Object Instantiate(Object original) => Cloner.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);

		public static void Destroy(Object obj) => Engine.DestroyLater(obj, 0);
		public static void Destroy(Object obj, float t) => Engine.DestroyLater(obj, t);
		public static void DestroyObject(Object obj) => Engine.DestroyLater(obj, 0);
		public static void DestroyObject(Object obj, float t) => Engine.DestroyLater(obj, t);
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
			}
			return list.ToArray();
		}

		internal virtual Object CloneAsset()
		{
			Object o = (Object)MemberwiseClone();
			o.id = ++nextId;
			return o;
		}
	}

	// Unity's serialization rules: which fields Instantiate copies and the view loader may set.
	internal static class Serial
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static FieldInfo[] Fields(Type t)
		{
			if (fieldCache.TryGetValue(t, out FieldInfo[] fs)) return fs;
			var list = new List<FieldInfo>();
			for (Type k = t; k != null && k != typeof(object) && k != typeof(Object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) list.Insert(0, f);
			return fieldCache[t] = list.ToArray();
		}

		internal static bool IsSerialized(FieldInfo f) =>
			!f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
			&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType, true);

		internal static bool IsSerializable(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t == typeof(AnimationCurve)) return true;
			if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
			if (IsList(t)) return allowCollection && IsSerializable(t.GetGenericArguments()[0], false);
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
			return IsCustom(t);
		}

		internal static bool IsCustom(Type t) =>
			t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !t.IsAbstract && !t.IsInterface && !t.IsPrimitive && !t.IsEnum
			&& t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t);

		internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		internal static object New(Type t) => Activator.CreateInstance(t, true);

		// Copies every serialized field of src into dst; references are passed through remap.
		internal static void CopyFields(object src, object dst, Func<Object, Object> remap, int depth)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
				f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, remap, depth));
		}

		// As Unity's serializer: no null strings, arrays, lists or [Serializable] objects (down to 7 levels).
		internal static object Copy(object v, Type t, Func<Object, Object> remap, int depth)
		{
			if (typeof(Object).IsAssignableFrom(t)) return v == null ? null : remap((Object)v);
			if (t == typeof(string)) return v ?? "";
			if (t == typeof(AnimationCurve)) return v == null ? new AnimationCurve() : ((AnimationCurve)v).Clone();
			if (t.IsArray)
			{
				Type e = t.GetElementType();
				var src = (Array)v;
				Array dst = Array.CreateInstance(e, src?.Length ?? 0);
				for (int i = 0; i < dst.Length; i++) dst.SetValue(Copy(src.GetValue(i), e, remap, depth), i);
				return dst;
			}
			if (IsList(t))
			{
				Type e = t.GetGenericArguments()[0];
				var dst = (IList)New(t);
				if (v != null) foreach (object x in (IList)v) dst.Add(Copy(x, e, remap, depth));
				return dst;
			}
			if (t.IsPrimitive || t.IsEnum || (t.IsValueType && t.Assembly == typeof(Object).Assembly)) return v;
			if (depth >= 7) return t.IsValueType ? v : null;
			object o = t.IsValueType && v != null ? v : New(t);
			if (v != null) CopyFields(v, o, remap, depth + 1);
			else CopyFields(o, o, remap, depth + 1);
			return o;
		}
	}

	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				Object o = original.CloneAsset();
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var comps = new List<Component>();
			GameObject root = CloneTree(srcGo, null, map, comps);
			root.name = srcGo.name + "(Clone)";
			Func<Object, Object> remap = o => map.TryGetValue(o, out Object n) ? n : o;
			foreach (Component c in comps) Serial.CopyFields(c, map[c], remap, 0);
			if (pos.HasValue) root.transform.position = pos.Value;
			if (rot.HasValue) root.transform.rotation = rot.Value;
			Engine.BringAlive(new List<GameObject> { root });
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> comps)
		{
			var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
			go.m_Active = src.m_Active;
			map[src] = go;
			foreach (Component c in src.components)
			{
				Component n = c is Transform ? go.transform : go.Attach((Component)Serial.New(c.GetType()));
				map[c] = n;
				comps.Add(c);
			}
			if (parent != null) go.transform.SetParentRaw(parent);
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map, comps);
			return go;
		}
	}
}
