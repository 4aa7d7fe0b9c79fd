// Part of the stand-in for Unity's Object.Instantiate: copies a GameObject hierarchy the way
// Unity's serializer does. Each component is a fresh instance of its class whose serialized
// fields (public or [SerializeField], of a serializable type) are copied: [Serializable] plain
// classes deeply, arrays and List<T> as new collections, references to Objects inside the
// copied hierarchy pointed at the copies. Other fields keep what the constructor gave them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engine = typeof(Object).Assembly;
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.go;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (source == null)
			{
				// An asset (material, clip ...): a copy of the same class with its serialized fields.
				Object asset = (Object)memberwiseClone.Invoke(original, null);
				asset.id = Object.NewId();
				asset.name = original.name + "(Clone)";
				map[original] = asset;
				CopyFields(original, asset, typeof(Object), map);
				return asset;
			}

			GameObject root = CopyTree(source, null, map);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component c)
					CopyFields(c, pair.Value, c is Transform ? typeof(Transform) : typeof(Component), map);
			root.name = source.name + "(Clone)";
			root.tr.localPosition = place ? position : source.tr.position;
			root.tr.localRotation = place ? rotation : source.tr.rotation;
			if (root.active)
				Host.ActivityChanged(root, false);
			return (Object)map[original];
		}

		/// <summary>New objects and blank components for source and its children (no messages yet).</summary>
		static GameObject CopyTree(GameObject source, GameObject parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name, source.tr.GetType());
			go.active = source.active;
			go.layer = source.layer;
			go.tag = source.tag;
			go.tr.CopyPoseFrom(source.tr);
			map[source] = go;
			map[source.tr] = go.tr;
			if (parent != null)
			{
				go.tr.parentT = parent.tr;
				parent.tr.children.Add(go.tr);
			}
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.go = go;
					if (c is Behaviour b)
						((Behaviour)copy).en = b.en;
					go.components.Add(copy);
					map[c] = copy;
				}
			foreach (Transform child in source.tr.children)
				CopyTree(child.go, go, map);
			return go;
		}

		/// <summary>Copies the serialized fields declared below the given base class.</summary>
		static void CopyFields(object src, object dst, Type stop, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != stop && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (Serialized(f))
						f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
				return false;
			Type t = f.FieldType;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && SerializableElement(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return SerializableElement(t.GetGenericArguments()[0]);
			return SerializableElement(t);
		}

		static bool SerializableElement(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			bool plain = t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
			return plain || (t.IsValueType && t.Assembly == engine);   // Vector3, Color ...
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string)
				return v;
			if (v is Object o)
				return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || (t.IsValueType && t.Assembly == engine))
				return v;
			if (map.TryGetValue(v, out object done))
				return done;
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				map[v] = copy;
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList l)
			{
				IList list = (IList)Activator.CreateInstance(t);
				map[v] = list;
				foreach (object e in l)
					list.Add(CopyValue(e, map));
				return list;
			}
			// A [Serializable] class or struct: a new one (constructor run) with its serialized fields copied.
			bool hasCtor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
			object clone = t.IsValueType || !hasCtor ? memberwiseClone.Invoke(v, null) : Activator.CreateInstance(t, true);
			if (!t.IsValueType)
				map[v] = clone;
			CopyFields(v, clone, typeof(object), map);
			return clone;
		}
	}
}
