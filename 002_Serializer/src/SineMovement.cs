/*
 * Moves the object back and forth horizontally between -border and border at a constant speed. It
 * adds a small cosine-driven vertical drift and flips the x scale to face the current direction.
 */
using UnityEngine;


public class SineMovement : MonoBehaviour {

	private Transform _transform;
	public float amplitude = 0.5f;
	public float speed = 15f;
	public float border = 20f;

	private int direction = -1;

    void Awake()
    {
        _transform = GetComponent<Transform>();
    }

	void Start (){}

	// Update is called once per frame
	void Update ()
	{
        Vector3 newPos = _transform.position + new Vector3(direction * speed * Time.deltaTime, Mathf.Cos(Time.time) * amplitude * Time.deltaTime, 0);
        if (newPos.x >= border)
        {
            // The reversing step is still applied, so the object can overshoot the border by up to
            // one frame of movement.
            direction = -direction;
            _transform.localScale = new Vector3(-direction, 1, 1);
        }
        else if (newPos.x < -border)
        {
            direction = -direction;
            _transform.localScale = new Vector3(-direction, 1, 1);
        }

        _transform.position = newPos;
    }
}
