// Stand-in for LaserScopeCSharp, the laser sight effect asset: ResetTarget turns its laser object
// back on.
using UnityEngine;

public class LaserScopeCSharp : MonoBehaviour
{
    public void ResetTarget()
    {
        gameObject.SetActive(true);
    }
}
