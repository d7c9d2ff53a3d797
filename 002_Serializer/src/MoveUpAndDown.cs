/*
 * Bobs the object up and down around its starting local height, reversing speed whenever it passes
 * half of moveLimit above or below that height.
 */
using UnityEngine;

public class MoveUpAndDown : MonoBehaviour
{
    public float moveLimit;
    public float speed;
    
    float originalPositionY;

    // Start is called before the first frame update
    void Start()
    {
        originalPositionY = transform.localPosition.y;
    }

    // Update is called once per frame
    void Update()
    {
        // Example: start y 0, moveLimit 2 gives bounds of -1 and 1; speed is added once per frame,
        // not scaled by time.
        if (transform.localPosition.y > originalPositionY + moveLimit / 2)
        {
            speed = -Mathf.Abs(speed);
        }

        if (transform.localPosition.y < originalPositionY - moveLimit / 2)
        {
            speed = Mathf.Abs(speed);
        }

        transform.localPosition = new Vector3(
            transform.localPosition.x,
            transform.localPosition.y + speed,
            transform.localPosition.z);
        

    }
    
}
