// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform, RectTransform). Not the engine: just enough for the
// game's scripts to run under the console host in example/.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
			=> Instantiate(original, position, rotation, null);

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
		{
			GameObject copy = original.Copy(original.name + "(Clone)", parent, parent ? parent.gameObject.scene : PlayerLoop.ActiveScene);
			copy.transform.position = position;
			PlayerLoop.Sync(copy);
			return copy;
		}

		// Takes effect at the end of the frame, or once the given seconds of game time have passed.
		public static void Destroy(GameObject obj, float t = 0) => PlayerLoop.DestroyLater(obj, t);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Scene ownScene;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;

		public GameObject(string name = "GameObject", params Type[] types)
		{
			this.name = name;
			Type transformType = Array.Find(types, typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
			AddComponent(transformType);
			foreach (Type type in types)
				if (type != transformType) AddComponent(type);
			ownScene = PlayerLoop.SceneForNewObjects;
			if (ownScene != null) PlayerLoop.objects.Add(this);
		}

		public Scene scene => transform.parent ? transform.parent.gameObject.scene : ownScene;

		public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
			PlayerLoop.Sync(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public T[] GetComponents<T>() => components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => (T)(object)c).ToArray();

		internal GameObject Copy(string copyName, Transform parent, Scene scene)
		{
			var copy = new GameObject(copyName) { tag = tag, activeSelf = activeSelf };
			copy.components.Clear();
			foreach (Component c in components)
				copy.components.Add(c.CopyFor(copy));
			PlayerLoop.objects.Remove(copy);
			copy.ownScene = scene;
			if (scene != null) PlayerLoop.objects.Add(copy);
			copy.transform.SetParent(parent);
			foreach (Transform child in transform.children)
				child.gameObject.Copy(child.gameObject.name, copy.transform, scene);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();

		internal virtual Component CopyFor(GameObject owner)
		{
			var c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set { isEnabled = value; PlayerLoop.Sync(gameObject); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);

		internal override Component CopyFor(GameObject owner)
		{
			var c = (MonoBehaviour)base.CopyFor(owner);
			c.awoken = c.live = c.started = false;
			return c;
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get => parentTransform ? parentTransform.position + localPosition : localPosition;
			set => localPosition = parentTransform ? value - parentTransform.position : value;
		}

		public Transform parent => parentTransform;

		// Keeps the local position, so a scene file's layout reads the same under any parent.
		public void SetParent(Transform newParent)
		{
			if (parentTransform) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent) newParent.children.Add(this);
		}

		public Transform GetChild(int index) => children[index];
		public int childCount => children.Count;

		internal override Component CopyFor(GameObject owner)
		{
			var t = new Transform();
			if (this is RectTransform rect) t = new RectTransform { sizeDelta = rect.sizeDelta };
			t.gameObject = owner;
			t.name = owner.name;
			t.localPosition = localPosition;
			t.localScale = localScale;
			return t;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}
}
