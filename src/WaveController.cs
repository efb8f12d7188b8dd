/*
 * Moves a wave along negative z at WaveSpeed, also rising at RiseSpeed while its height is at or
 * below RiseHeight. It keeps speakrs at the wave's y and z but at the player's x. A player
 * entering the trigger starts the death sequence on blackout. Any non-kinematic rigidbody other
 * than the wave's own that stays inside is accelerated toward positive z.
 */
using UnityEngine;

public class WaveController : MonoBehaviour
{
    public float WaveSpeed = 25f;
    public float RiseHeight = 8.0f;
    public float RiseSpeed = 1.5f;
    private Transform playertransform;
    public Transform speakrs;
    public float RigidbodyPushForce = 50f;
    public BlackoutControler blackout;
    public AudioClip deathclip;
    Rigidbody ourOwnRigidbody;

    void Awake()
    {
        playertransform = GameObject.FindGameObjectWithTag("Player").transform;
        ourOwnRigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 velocity = Vector3.back * WaveSpeed;

        if (transform.position.y <= RiseHeight)
        {
            velocity += Vector3.up * RiseSpeed;
        }
            transform.position += (velocity * Time.deltaTime);

        speakrs.position = new Vector3(playertransform.position.x, transform.position.y, transform.position.z);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            blackout.triggerDeath(deathclip);
        }
    }

    void OnTriggerStay(Collider other)
    {
        Rigidbody body = other.GetComponent<Rigidbody>();

        if (body)
        {
            // Kinematic bodies are skipped because AddForce does not move them, and the wave's own
            // body is excluded.
            if (!body.isKinematic && body != ourOwnRigidbody)
            {
                body.AddForce(Vector3.forward * RigidbodyPushForce, ForceMode.Acceleration);
            }
        }
    }
}
