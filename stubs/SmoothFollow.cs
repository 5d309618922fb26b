// Stand-in for the engine maker's camera script UnityStandardAssets.Utility.SmoothFollow: the camera keeps
// to the target that it is given.
using UnityEngine;

namespace UnityStandardAssets.Utility;

public class SmoothFollow : MonoBehaviour
{
    public Transform target;

    public void SetTarget(Transform newTarget) => target = newTarget;

    void Update()
    {
        if (target)
        {
            transform.position = target.position;
        }
    }
}
