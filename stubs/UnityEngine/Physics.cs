// Stand-in for UnityEngine's physics: Rigidbody (integrated at each fixed step, no collision detection),
// Physics.gravity, ForceMode, the colliders (Collider, SphereCollider, CharacterController),
// Collision and ContactPoint (built by the host, which delivers OnCollisionEnter/Stay with SendMessage),
// a flat Terrain, and LayerMask with layer names the host defines. Host-set state resets on Host.Cleared.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);

		static Physics()
		{
			Host.Cleared += Reset;
			gravity = DefaultGravity;
		}

		static void Reset()
		{
			gravity = DefaultGravity;
		}

		/// <summary>(0, -9.81, 0) unless set; added to every awake, non-kinematic rigidbody with useGravity.</summary>
		public static Vector3 gravity { get; set; }
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	/// <summary>
	/// A body moved by forces. Each fixed step, unless kinematic or asleep: the velocity gains
	/// (force / mass + acceleration + gravity) * dt, is damped by 1 / (1 + drag * dt), and moves the
	/// transform; the angular velocity (radians a second, world axes) likewise, with inertia taken as the
	/// mass, and turns it. Impulse and VelocityChange act at once; a kinematic body ignores forces. Sleep stops the body until a force is
	/// added or a velocity set.
	/// </summary>
	public class Rigidbody : Component
	{
		[SerializeField] Vector3 _velocity;
		[SerializeField] Vector3 _angularVelocity;
		public float drag = 0f;
		public float angularDrag = 0.05f;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic = false;

		Vector3 force;
		Vector3 acceleration;
		Vector3 torque;
		Vector3 angularAcceleration;
		bool asleep;

		public Vector3 velocity
		{
			get { return _velocity; }
			set
			{
				_velocity = value;
				asleep = false;
			}
		}

		/// <summary>Radians a second about a world axis.</summary>
		public Vector3 angularVelocity
		{
			get { return _angularVelocity; }
			set
			{
				_angularVelocity = value;
				asleep = false;
			}
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		/// <summary>Ignored while the body is kinematic, as in Unity.</summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic)
				return;
			asleep = false;
			switch (mode)
			{
			case ForceMode.Force:
				this.force += force;
				break;
			case ForceMode.Acceleration:
				acceleration += force;
				break;
			case ForceMode.Impulse:
				_velocity += force / mass;
				break;
			case ForceMode.VelocityChange:
				_velocity += force;
				break;
			}
		}

		/// <summary>The force in the body's local axes, turned into world axes by its rotation.</summary>
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			AddForce(transform.rotation * force, mode);
		}

		/// <summary>A torque about a world axis; its modes work as AddForce's, with inertia taken as the mass.</summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic)
				return;
			asleep = false;
			switch (mode)
			{
			case ForceMode.Force:
				this.torque += torque;
				break;
			case ForceMode.Acceleration:
				angularAcceleration += torque;
				break;
			case ForceMode.Impulse:
				_angularVelocity += torque / mass;
				break;
			case ForceMode.VelocityChange:
				_angularVelocity += torque;
				break;
			}
		}

		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			AddTorque(transform.rotation * torque, mode);
		}

		/// <summary>The force, plus the torque cross(position - centre, force) about the centre (the transform's position).</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.position, force), mode);
		}

		/// <summary>Stops the body: velocities zeroed and no integration until a force is added or a velocity set.</summary>
		public void Sleep()
		{
			_velocity = Vector3.zero;
			_angularVelocity = Vector3.zero;
			ClearAccumulators();
			asleep = true;
		}

		public bool IsSleeping()
		{
			return asleep;
		}

		void ClearAccumulators()
		{
			force = Vector3.zero;
			acceleration = Vector3.zero;
			torque = Vector3.zero;
			angularAcceleration = Vector3.zero;
		}

		static float Damping(float drag, float dt)
		{
			float denominator = 1f + drag * dt;
			return denominator > 0f ? 1f / denominator : 0f;
		}

		internal override void EngineFixedStep(float dt)
		{
			if (!isKinematic && !asleep)
			{
				Vector3 gravity = useGravity ? Physics.gravity : Vector3.zero;
				_velocity += (force / mass + acceleration + gravity) * dt;
				_velocity *= Damping(drag, dt);
				_angularVelocity += (torque / mass + angularAcceleration) * dt;
				_angularVelocity *= Damping(angularDrag, dt);
				Transform t = transform;
				t.position = t.position + _velocity * dt;
				float speed = _angularVelocity.magnitude;
				if (speed > 0f)
					t.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, _angularVelocity) * t.rotation;
			}
			ClearAccumulators();
		}
	}

	public class Collider : Component
	{
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
	}

	[System.Flags]
	public enum CollisionFlags
	{
		None = 0
	}

	/// <summary>Moves without colliding: Move shifts the transform by the whole motion.</summary>
	public class CharacterController : Collider
	{
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position = transform.position + motion;
			return CollisionFlags.None;
		}
	}

	/// <summary>A contact the host builds for a Collision.</summary>
	public struct ContactPoint
	{
		Vector3 _point;
		Vector3 _normal;

		public ContactPoint(Vector3 point, Vector3 normal)
		{
			_point = point;
			_normal = normal;
		}

		public Vector3 point
		{
			get { return _point; }
		}

		public Vector3 normal
		{
			get { return _normal; }
		}
	}

	/// <summary>Built by the host and delivered with SendMessage("OnCollisionEnter", collision) or OnCollisionStay.</summary>
	public class Collision
	{
		public Collision(Vector3 relativeVelocity, params ContactPoint[] contacts)
		{
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts ?? new ContactPoint[0];
		}

		public Vector3 relativeVelocity { get; set; }
		public ContactPoint[] contacts { get; set; }
	}

	/// <summary>A flat terrain: its surface lies `height` above the terrain's own position everywhere.</summary>
	public class Terrain : Behaviour
	{
		public float height;

		/// <summary>The surface's height above the terrain's position (not a world y), as Unity reports it.</summary>
		public float SampleHeight(Vector3 worldPosition)
		{
			return height;
		}
	}

	/// <summary>Layer names: Unity's built-in ones (Default 0, TransparentFX 1, Ignore Raycast 2, Water 4) and those the host defines.</summary>
	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

		static LayerMask()
		{
			Host.Cleared += Reset;
			Reset();
		}

		static void Reset()
		{
			layers.Clear();
			layers["Default"] = 0;
			layers["TransparentFX"] = 1;
			layers["Ignore Raycast"] = 2;
			layers["Water"] = 4;
		}

		/// <summary>Host: names a layer (0..31), as the project's tag manager does.</summary>
		public static void DefineLayer(string layerName, int layer)
		{
			foreach (KeyValuePair<string, int> pair in new List<KeyValuePair<string, int>>(layers))
				if (pair.Value == layer)
					layers.Remove(pair.Key);
			layers[layerName] = layer;
		}

		/// <summary>The layer of that name, or -1 when no layer has it.</summary>
		public static int NameToLayer(string layerName)
		{
			int layer;
			return layerName != null && layers.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}
}
