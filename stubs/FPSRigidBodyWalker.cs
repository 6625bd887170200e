// Stand-in for FPSRigidBodyWalker, the player controller asset: only the capsule collider that
// EnemyAI reads.
using UnityEngine;

public class FPSRigidBodyWalker : MonoBehaviour
{
    public Collider capsule;
}
