using UnityEngine;

public class CameraController : MonoBehaviour 
{
	public Transform target;
	public Vector3 forwardVec;
	public float distance;
	public float speed;
	public float m_Height;
	Vector3 idealPosition;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Only x follows the target; y and z keep the camera's placed values.
		idealPosition = transform.position;
		idealPosition.x = target.position.x;
		transform.position = idealPosition;
	}
}
