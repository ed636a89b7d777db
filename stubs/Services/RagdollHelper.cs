// Stand-in for the outside ragdoll-blending script (RagdollHelper): holds whether the body is
// ragdolled; the blending itself is animation and is not rebuilt.
using UnityEngine;

public class RagdollHelper : MonoBehaviour
{
	public bool ragdolled = true;
}
