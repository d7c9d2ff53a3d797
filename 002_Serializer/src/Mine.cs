/*
 * Mine that blinks slowly while armed and is triggered when something other than ground or a
 * driveable surface hits it. After that it blinks faster and explodes when its fuse runs out.
 * Update drives both the fuse countdown and the blink toggling. Explode removes the mine and hands
 * off to BallForceExplosion with a force of 5000.
 */
using UnityEngine;

public class Mine : MonoBehaviour {

    public GameObject blinkerObj;
    public GameObject explosionPrefab;
    public float explosionForce;
    public float explosionRadius;
    public float beepInterval;
    public float fuseLength;

    Transform _transform;
    bool _triggered;
    bool _exploded;
    float _beepTimer;
    float _fuseTimer;
    /// <summary>
    /// Starts at zero, so the blinker toggles on the first Update.
    /// </summary>
    float _blinkInterval;

	void Awake ()
    {
        _transform = transform;
        _beepTimer = beepInterval;
        _fuseTimer = fuseLength;

        _fuseTimer = 0.5f;
        _beepTimer = 0.1f;
    }
	
	void Update ()
    {
        if (_triggered && !_exploded)
        {
            _beepTimer -= Time.deltaTime;
            _fuseTimer -= Time.deltaTime;

            if (_beepTimer <= 0f)
            {
                _beepTimer = beepInterval;
            }

            if (_fuseTimer <= 0f)
            {
                Explode();
            }
        }

        _blinkInterval -= Time.deltaTime;
        // While untriggered the blinker is on for 0.5 s and off for 1.5 s; after triggering it
        // toggles every 0.25 s.
        if (_blinkInterval <= 0f && !_triggered)
        {
            blinkerObj.SetActive(!blinkerObj.activeSelf);

            if (blinkerObj.activeSelf)
            {
                _blinkInterval = 0.5f;
            }
            else
            {
                _blinkInterval = 1.5f;
            }
        }
        else if (_blinkInterval <= 0f)
        {
            blinkerObj.SetActive(!blinkerObj.activeSelf);
            _blinkInterval = 0.25f;
        }
    }


    void OnCollisionEnter2D(Collision2D collision)
    {
        // Further hits are ignored, so the beep sound plays once per mine.
        if(_triggered) { return; }
        GameObject parent = collision.gameObject;

        if (parent.tag.Equals("Ground"))
            return;
        if (parent.tag.Equals("DriveableSurface"))
            return;
        
        Trigger();
        SingletonBase<AudioManager>.Instance.FXPlayOneShot("mine_beep", 0.7f, 1f);
    }

    public bool IsTriggered
    {
        get { return _triggered; }
    }
    /// <summary>
    /// Public, so it can be called from outside as well as from a collision; it forces the blinker
    /// visible right away.
    /// </summary>
    public void Trigger()
    {
        blinkerObj.SetActive(true);
        _triggered = true;
        Debug.Log("Mine Triggered");
    }

    void Explode()
    {
        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so this component is still reachable here.
        GetComponent<BallForceExplosion>().ForceExplode(5000f);
        // The integer overload of Random.Range excludes the upper bound and returns 0 or 1, so
        // each explosion sound plays about half the time.
        if(Random.Range(0, 2) == 1)
            SingletonBase<AudioManager>.Instance.FXPlayOneShot("mine_explosion3", 0.7f, 1f);
        else
            SingletonBase<AudioManager>.Instance.FXPlayOneShot("mine_explosion", 0.7f, 1f);
        Debug.Log("Mine Exploded");
    }
}
