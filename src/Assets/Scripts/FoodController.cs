/*
 * Spins a pickup by m_RotSpeed every frame. When the player's collider enters its trigger, it adds
 * m_PowerValue to the bird's power and destroys itself.
 */
using UnityEngine;

public class FoodController : MonoBehaviour
{

    public Vector3 m_RotAxis;
    public float m_RotSpeed;
    public float m_PowerValue;
	
    // Update is called once per frame
    void Update()
    {
        transform.Rotate(m_RotAxis * m_RotSpeed);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            collider.gameObject.GetComponent<BirdContol>().m_CurrentPower += m_PowerValue;
            Destroy(gameObject);
        }
    }
}
