// Stand-in for the Unity engine's built-in components and assets the game uses: sound,
// animation, particles, sprites, lines, materials, the camera and 2D box-collider physics.
// Nothing is drawn or heard; each keeps the state the scripts read back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public void Play() { }
		public void Pause() { }
	}

	/// <summary>A clip plays for its length in game time, then stops.</summary>
	public class Animation : Behaviour
	{
		public readonly Dictionary<string, float> clipLengths = new Dictionary<string, float>();
		public string clip;
		string playing;
		float startedAt;

		public bool Play() => Play(clip);

		public bool Play(string animation)
		{
			if (animation == null || !clipLengths.ContainsKey(animation)) return false;
			playing = animation;
			startedAt = Time.time;
			return true;
		}

		public bool IsPlaying(string name) => playing == name && Time.time - startedAt < clipLengths[name];
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
	}

	public class LineRenderer : Component
	{
		public Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) => positions[index] = position;

		internal override Component CopyFor(GameObject owner)
		{
			var copy = (LineRenderer)base.CopyFor(owner);
			copy.positions = (Vector3[])positions.Clone();
			return copy;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	/// <summary>Art is not loaded: a sprite is a blank placeholder with a name.</summary>
	public class Sprite : Object { }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>The first enabled camera tagged "MainCamera" in the loaded scenes.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject o in PlayerLoop.objects)
				{
					Camera c = o.GetComponent<Camera>();
					if (c && c.enabled && o.tag == "MainCamera" && o.scene.isLoaded && o.activeInHierarchy) return c;
				}
				return null;
			}
		}

		/// <summary>Orthographic: the viewport's (0..1, 0..1) spans the camera's size and the screen's aspect.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x * 2 - 1) * orthographicSize * aspect, p.y + (position.y * 2 - 1) * orthographicSize, p.z + position.z);
		}
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal bool Active => enabled && gameObject.activeInHierarchy && gameObject.scene != null && gameObject.scene.isLoaded && !gameObject.destroyed;
		internal Vector2 Min => (Vector2)transform.position - size * 0.5f;
		internal Vector2 Max => (Vector2)transform.position + size * 0.5f;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform => collider ? collider.transform : null;
	}

	public static class Physics2D
	{
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		static List<BoxCollider2D> ActiveColliders()
		{
			var list = new List<BoxCollider2D>();
			foreach (GameObject o in PlayerLoop.objects)
				foreach (BoxCollider2D c in o.GetComponents<BoxCollider2D>())
					if (c.Active) list.Add(c);
			return list;
		}

		/// <summary>The nearest active collider along the ray; one that holds the origin is hit there.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			var best = new RaycastHit2D { distance = float.MaxValue };
			foreach (BoxCollider2D c in ActiveColliders())
			{
				float enter = 0, exit = distance;
				if (!Slab(origin.x, direction.x, c.Min.x, c.Max.x, ref enter, ref exit)) continue;
				if (!Slab(origin.y, direction.y, c.Min.y, c.Max.y, ref enter, ref exit)) continue;
				if (enter < best.distance) best = new RaycastHit2D { collider = c, distance = enter, point = origin + direction * enter };
			}
			return best;
		}

		static bool Slab(float origin, float direction, float min, float max, ref float enter, ref float exit)
		{
			if (direction == 0) return origin >= min && origin <= max;
			float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
			if (t1 > t2) (t1, t2) = (t2, t1);
			if (t1 > enter) enter = t1;
			if (t2 < exit) exit = t2;
			return enter <= exit;
		}

		/// <summary>Sends OnTriggerEnter2D(other) to both objects when two active colliders start to overlap.</summary>
		internal static void Triggers()
		{
			List<BoxCollider2D> colliders = ActiveColliders();
			var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					BoxCollider2D a = colliders[i], b = colliders[j];
					if (a.Min.x >= b.Max.x || b.Min.x >= a.Max.x || a.Min.y >= b.Max.y || b.Min.y >= a.Max.y) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					foreach (MonoBehaviour m in a.GetComponents<MonoBehaviour>()) if (m.live) PlayerLoop.Send(m, "OnTriggerEnter2D", b);
					foreach (MonoBehaviour m in b.GetComponents<MonoBehaviour>()) if (m.live) PlayerLoop.Send(m, "OnTriggerEnter2D", a);
				}
			touching = now;
		}

		internal static void Reset() => touching.Clear();
	}
}
