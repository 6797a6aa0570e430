/*
 * Stand-in for the Cinemachine package: a virtual camera that keeps the main camera over its
 * Follow target (x and y) after every frame's updates.
 */
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow;

        void LateUpdate()
        {
            Camera cam = Camera.main;
            if (Follow == null || cam == null) return;
            Vector3 target = Follow.position;
            cam.transform.position = new Vector3(target.x, target.y, cam.transform.position.z);
        }
    }
}
