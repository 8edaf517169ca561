// Stand-in for UnityEngine.Camera, Collider, BoxCollider and Physics: orthographic screen math and ray tests
// against active box colliders (axis-aligned); nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// An orthographic camera of size 1 (as NGUI's UI cameras): the screen's height spans 2 world units.
		const float OrthographicSize = 1f;
		const float NearClipPlane = 0.3f;

		/// <summary>The first enabled camera on an active object.</summary>
		public static Camera main
		{
			get
			{
				// Any enabled camera qualifies here; Unity's Camera.main takes only an enabled
				// camera tagged MainCamera.
				foreach (Object o in Engine.FindLive(typeof(Camera)))
					if (((Camera)o).enabled) return (Camera)o;
				return null;
			}
		}

		/// <summary>
		/// Unity reads the camera's own orthographicSize and projection rather than this fixed
		/// scale.
		/// </summary>
		float UnitsPerPixel { get { return 2f * OrthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float k = UnitsPerPixel;
			Vector3 local = new Vector3((p.x - Screen.width * 0.5f) * k, (p.y - Screen.height * 0.5f) * k, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float k = UnitsPerPixel;
			return new Vector3(local.x / k + Screen.width * 0.5f, local.y / k + Screen.height * 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, NearClipPlane)), transform.rotation * Vector3.forward);
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		internal virtual bool Test(Ray ray, float maxDistance, out float distance) { distance = 0f; return false; }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float d;
			if (!enabled || !gameObject.activeInHierarchy || !Test(ray, maxDistance, out d)) return false;
			hitInfo.m_collider = this;
			hitInfo.m_distance = d;
			hitInfo.m_point = ray.GetPoint(d);
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		// Slab test against the box at the object's world position, scaled by lossyScale (rotation ignored).
		internal override bool Test(Ray ray, float maxDistance, out float distance)
		{
			distance = 0f;
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + Vector3.Scale(s, center);
			Vector3 half = Vector3.Scale(s, size) * 0.5f;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { c.x - Math.Abs(half.x), c.y - Math.Abs(half.y), c.z - Math.Abs(half.z) };
			float[] hi = { c.x + Math.Abs(half.x), c.y + Math.Abs(half.y), c.z + Math.Abs(half.z) };
			// Because tmin starts at 0, a ray whose origin is inside the box hits at distance 0;
			// Unity's raycasts miss a collider that contains the origin.
			float tmin = 0f, tmax = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			distance = tmin;
			return true;
		}
	}

	public static class Physics
	{
		// Only colliders on the layers of layerMask (a bit each) are hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (Object o in Engine.FindLive(typeof(Collider)))
			{
				RaycastHit h;
				// The default mask of -1 lets every layer through, Ignore Raycast included;
				// Unity's default mask skips that layer.
				if ((layerMask & (1 << ((Collider)o).gameObject.layer)) == 0) continue;
				if (((Collider)o).Raycast(ray, out h, maxDistance) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
			}
			return any;
		}

		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity)
		{
			RaycastHit h;
			return Raycast(ray, out h, maxDistance);
		}
	}
}
