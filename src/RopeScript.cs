/*
 * Builds a chain of rigidbodies linked by character joints from this object to target, and draws a
 * line through the chain each frame. Enabling the component builds the chain, tearing down any
 * existing one first. DestroyRope removes the joints and the target's joint, and the line is then
 * hidden. Each joint hangs from the one before it, the first from this object's rigidbody, and the
 * target is jointed to the last.
 */
using UnityEngine;

[RequireComponent (typeof(Rigidbody))]
[RequireComponent (typeof(LineRenderer))]
public class RopeScript : MonoBehaviour {

	public Transform target;

	private Vector3[] segmentPos;
	private GameObject[] joints;
	private CharacterJoint targetJoint;
	private LineRenderer line;
	private int segments;
	private bool rope;

	public float resolution = 0.5f;
	public float ropeDrag = 0.1f;
	public float ropeMass = 0.1f;
	public float ropeColRadius = 0.5f;
	public Vector3 swingAxis = new Vector3(1,1,1);
	public float lowTwistLimit = -100;
	public float highTwistLimit = 100;
	public float swing1Limit = 20;
	public float swingSpringLimit = 1;
	public float swingSpringDamper = 0.5f;
	public float twistSpringLimit = 1;
	public float twistSpringDamper = 0.5f;

	void Awake()
	{
	}

	void OnEnable () 
	{
		// The rope is rebuilt on every enable, in place of one still standing. The target must
		// already be set, as RocketController does in Start before enabling this component.
		if (rope) {
			DestroyRope ();
		}
		BuildRope ();
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		

	}

	void LateUpdate () {
		// Index 0 has no joint object, so the ends are taken from this transform and from the
		// target.
		if (rope) {
			for (int i = 0; i < segments; i++) {
				if (i == 0) {
					line.SetPosition (i, transform.position);
				} else if (i == segments - 1) {
					line.SetPosition (i, target.transform.position);
				} else {
					line.SetPosition (i, joints [i].transform.position);
				}
			}
			line.enabled = true;
		} else {
			line.enabled = false;
		}
		
	}

	void BuildRope()
	{
		line = gameObject.GetComponent<LineRenderer>();
		// The point count is the distance times resolution, truncated. For example, 9 units at 0.5
		// gives 4 points. It is at least two, because the ends use indices 0 and segments-1 and
		// denom is segments-1.
		segments = Mathf.Max (2, (int)(Vector3.Distance (transform.position, target.transform.position) * resolution));
		line.SetVertexCount (segments);

		segmentPos = new Vector3[segments];
		joints = new GameObject[segments];

		segmentPos [0] = transform.position;
		segmentPos [segments - 1] = target.transform.position;

		int denom = segments-1;
		// Step between points. With 4 points denom is 3, so the joints sit a third of the way, two
		// thirds of the way and all the way to the target.
		Vector3 dist = (target.transform.position - transform.position) / denom;

		for (int i = 1; i < segments; i++) {
			Vector3 temp = (dist * i) + transform.position;
			segmentPos [i] = temp;
			AddJointPhysics (i);
		}

		// The target is jointed to the last joint, which lies at the target's own position.
		CharacterJoint tempCJ = target.gameObject.AddComponent<CharacterJoint> ();
		targetJoint = tempCJ;
		tempCJ.connectedBody = joints[joints.Length-1].transform.GetComponent<Rigidbody> ();
		tempCJ.swingAxis = swingAxis;
		// The limits are structs, so each one is copied, changed and assigned back.
		SoftJointLimit limit = tempCJ.lowTwistLimit;
		limit.limit = lowTwistLimit;
		tempCJ.lowTwistLimit = limit;
		limit = tempCJ.highTwistLimit;
		limit.limit = highTwistLimit;
		tempCJ.highTwistLimit = limit;
		limit = tempCJ.swing1Limit;
		limit.limit = swing1Limit;
		tempCJ.swing1Limit = limit;

		// Parents the target under this object; RocketController moves it to Player after calling
		// DestroyRope.
		target.parent = transform;

		rope = true;

	}

	void AddJointPhysics(int n)
	{
		// Joints are children of this object and take the same swing and twist limits as the
		// target's joint, with springs added and gravity off.
		joints [n] = new GameObject ("Joint_" + n);
		joints [n].layer = 12;
		joints [n].transform.parent = transform;

		Rigidbody tempR = joints [n].AddComponent<Rigidbody>();
		CharacterJoint tempCJ = joints[n].AddComponent<CharacterJoint>();
		tempCJ.swingAxis = swingAxis;
		SoftJointLimit limit = tempCJ.lowTwistLimit;
		limit.limit = lowTwistLimit;
		tempCJ.lowTwistLimit = limit;
		limit = tempCJ.highTwistLimit;
		limit.limit = highTwistLimit;
		tempCJ.highTwistLimit = limit;
		limit = tempCJ.swing1Limit;
		limit.limit = swing1Limit;
		tempCJ.swing1Limit = limit;
		SoftJointLimitSpring spring;

		spring = new SoftJointLimitSpring();
		spring.spring = swingSpringLimit;
		spring.damper = swingSpringDamper;
		tempCJ.swingLimitSpring = spring;
		tempCJ.GetComponent<Rigidbody> ().useGravity = false;

		SoftJointLimitSpring spring2;
		spring2 = new SoftJointLimitSpring ();
		spring2.spring = twistSpringLimit;
		spring2.damper = twistSpringDamper;
		tempCJ.twistLimitSpring = spring2;

		joints[n].transform.position = segmentPos[n];

		tempR.drag = ropeDrag;
		tempR.mass = ropeMass;

		// Joint 1 hangs from this rigidbody; each later joint hangs from the one before it.
		if (n == 1) {
			tempCJ.connectedBody = transform.GetComponent<Rigidbody> ();
		} else {
			tempCJ.connectedBody = joints [n - 1].GetComponent<Rigidbody> ();
		}
	}

	public void DestroyRope()
	{
		// Clearing rope first makes LateUpdate hide the line; the arrays are emptied and segments
		// zeroed so that a rebuild starts fresh.
		rope = false;

		for (int i = 0; i < joints.Length; i++) {
			Destroy (joints[i]);
		}
		Destroy (targetJoint);

		segmentPos = new Vector3[0];
		joints = new GameObject[0];
		segments = 0;
	}
}
