using UnityEngine;
/// <summary>
/// Floats up by offset while inside is set (TriggerActivation sets it), and back down while it is not.
/// </summary>
public class PlaneController : MonoBehaviour
{
    public bool inside;
    public Vector3 offset = new Vector3(0.0f, 2.0f, 0.0f);
    public float speed = 1.0f;
    Vector3 startPosition;
    void Start()
    {
        startPosition = transform.position;
    }
    void Update()
    {
        Vector3 target = inside ? startPosition + offset : startPosition;
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
    }
}
