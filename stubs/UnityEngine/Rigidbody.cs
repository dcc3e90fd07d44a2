// Stand-in for UnityEngine.Rigidbody and ForceMode (the Unity engine is not available here).
namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	// Free flight only: forces change the velocity, gravity pulls, the body moves each frame; there are no contacts.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public bool useGravity = true;
		bool mKinematic;

		// A kinematic body keeps no velocity of its own.
		public bool isKinematic
		{
			get { return mKinematic; }
			set
			{
				mKinematic = value;
				if (value)
				{
					velocity = Vector3.zero;
					angularVelocity = Vector3.zero;
				}
			}
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(float x, float y, float z)
		{
			AddForce(new Vector3(x, y, z), ForceMode.Force);
		}

		// Force and Acceleration act over one frame.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mKinematic)
				return;
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force:
					velocity += force / m * Time.deltaTime;
					break;
				case ForceMode.Acceleration:
					velocity += force * Time.deltaTime;
					break;
				case ForceMode.Impulse:
					velocity += force / m;
					break;
				case ForceMode.VelocityChange:
					velocity += force;
					break;
			}
		}

		internal override void EngineUpdate(float dt)
		{
			if (mKinematic || dt <= 0f)
				return;
			if (useGravity)
				velocity += Physics.gravity * dt;
			if (drag > 0f)
				velocity *= Mathf.Clamp01(1f - drag * dt);
			transform.position += velocity * dt;
		}
	}
}
