using UnityEngine;

/// <summary>
/// Destroys its GameObject delay seconds after Start. Changing delay later has no effect.
/// </summary>
public class AutoDestroy : MonoBehaviour
{
    public float delay = 5f;

    // Use this for initialization
    void Start()
    {
        Invoke("Kill", delay);
    }

    void Kill()
    {
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
