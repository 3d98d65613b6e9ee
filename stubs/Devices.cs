// Stand-in for the engine's devices and physics (namespace UnityEngine): input axes the host sets,
// audio sources that only record whether they play, and rays cast against sphere colliders. No
// sound, input device or physics engine is behind them.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		/// <summary>
		/// What the host set with SetAxis; 0 when unset.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1.0f;
		public float volume = 1.0f;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class SphereCollider : Component
	{
		public float radius = 0.5f;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest hit along the ray on the sphere colliders of active objects, skipping a
		/// sphere that holds the origin; false and a default hit when nothing lies ahead.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			direction = direction * (1.0f / Mathf.Sqrt(Vector3.Dot(direction, direction)));
			float nearest = float.PositiveInfinity;
			foreach (GameObject go in Host.objects)
			{
				SphereCollider sphere = go.GetComponent<SphereCollider>();
				if (sphere == null || !go.activeInHierarchy)
					continue;
				Vector3 centre_to_origin = origin - go.transform.position;
				float along = Vector3.Dot(centre_to_origin, direction);
				float outside = Vector3.Dot(centre_to_origin, centre_to_origin) - sphere.radius * sphere.radius;
				float discriminant = along * along - outside;
				if (outside <= 0 || discriminant < 0)
					continue;
				float distance = -along - Mathf.Sqrt(discriminant);
				if (distance < 0 || distance >= nearest)
					continue;
				nearest = distance;
				hitInfo.point = origin + direction * distance;
				hitInfo.normal = (hitInfo.point - go.transform.position) * (1.0f / sphere.radius);
			}
			return nearest < float.PositiveInfinity;
		}
	}
}
