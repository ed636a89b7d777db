// Stand-in for the Unity engine's components: rigidbodies and colliders (the host reports
// contacts), camera, renderers, light, audio, animator, particles and joints. Audio, particles,
// lights, renderers and joints hold their values and play nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public float drag;

		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic)
				return;
			float dt = Time.fixedDeltaTime;
			velocity += mode == ForceMode.Force ? force * (dt / mass) : mode == ForceMode.Acceleration ? force * dt
				: mode == ForceMode.Impulse ? force / mass : force;
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (!isKinematic)
				angularVelocity += torque * (Time.fixedDeltaTime / mass);
		}

		/// <summary>Pushes away from the explosion, falling off linearly to nothing at the radius.</summary>
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 p = transform.position;
			float distance = Vector3.Distance(p, position);
			if (radius > 0 && distance > radius)
				return;
			Vector3 direction = (p - (position - Vector3.up * upwardsModifier)).normalized;
			AddForce(direction * (force * (radius > 0 ? 1f - distance / radius : 1f)), mode);
		}
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class SphereCollider : Collider { }

	public class BoxCollider : Collider { }

	public struct ContactPoint
	{
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		public readonly GameObject gameObject;
		public readonly ContactPoint[] contacts;
		public Transform transform => gameObject.transform;

		internal Collision(Collider self, Collider other)
		{
			gameObject = other.gameObject;
			contacts = new[] { new ContactPoint { thisCollider = self, otherCollider = other } };
		}
	}

	/// <summary>An orthographic camera looking along +z; the screen is Screen.width by Screen.height pixels.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public Color backgroundColor;
		public float aspect => (float)Screen.width / Screen.height;

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x * 2 - 1) * orthographicSize * aspect, p.y + (v.y * 2 - 1) * orthographicSize, p.z + v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer { }

	public class Sprite : Object { }

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int count) => positions = new Vector3[count];
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time;
		public bool loop;
		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { }
	}

	/// <summary>Holds its bools; a state behaviour's OnStateEnter runs when the bool of its state turns true.</summary>
	public class Animator : Behaviour
	{
		public float playbackTime;
		HashSet<string> on = new HashSet<string>();
		List<(string state, StateMachineBehaviour behaviour)> states = new List<(string, StateMachineBehaviour)>();

		/// <summary>Host only: the state entered when the named bool turns true.</summary>
		public void AddState(string boolName, StateMachineBehaviour behaviour) => states.Add((boolName, behaviour));

		public void SetBool(string name, bool value)
		{
			if (!value) {
				on.Remove(name);
				return;
			}
			if (on.Add(name))
				foreach (var s in states.Where(s => s.state == name).ToList())
					s.behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
		}

		public void Rebind() => on.Clear();
	}

	public enum ParticleSystemTriggerEventType { Inside, Outside, Enter, Exit }

	/// <summary>Plays from the start; reports the trigger particles the host hands it.</summary>
	public class ParticleSystem : Component
	{
		bool playing = true;
		internal List<Component> triggerColliders = new List<Component>();
		internal int entered;
		internal float gravityModifier;

		public bool IsAlive() => playing;
		public void Play() => playing = true;
		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem ps in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
				ps.playing = false;
		}

		public TriggerModule trigger => new TriggerModule(this);
		public MainModule main => new MainModule(this);

		public int GetTriggerParticles(ParticleSystemTriggerEventType type, List<Particle> particles)
		{
			particles.Clear();
			if (type == ParticleSystemTriggerEventType.Enter)
				particles.AddRange(Enumerable.Repeat(new Particle(), entered));
			return particles.Count;
		}

		public struct Particle { }

		public struct TriggerModule
		{
			readonly ParticleSystem ps;
			internal TriggerModule(ParticleSystem ps) { this.ps = ps; }
			public void SetCollider(int index, Component collider)
			{
				while (ps.triggerColliders.Count <= index)
					ps.triggerColliders.Add(null);
				ps.triggerColliders[index] = collider;
			}
		}

		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public float gravityModifierMultiplier { get => ps.gravityModifier; set => ps.gravityModifier = value; }
		}
	}

	public struct SoftJointLimit
	{
		public float limit;
	}

	public struct SoftJointLimitSpring
	{
		public float spring, damper;
	}

	public class CharacterJoint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 swingAxis;
		public SoftJointLimit lowTwistLimit, highTwistLimit, swing1Limit;
		public SoftJointLimitSpring swingLimitSpring, twistLimitSpring;
	}
}
