/*
 * Pins this object to the main camera's x and y, keeping the z gap measured in Start.
 */
using UnityEngine;

[System.Serializable]
public class CameraAttachment : MonoBehaviour
{
	private float deltaPosZ;
    private Camera mainCamera;

	public virtual void Start()
	{
        mainCamera = Camera.main;
		deltaPosZ = transform.position.z - mainCamera.transform.position.z;
	}

	public virtual void LateUpdate()
	{
        transform.position = mainCamera.transform.position + new Vector3(0, 0, deltaPosZ);
	}
}
