using UnityEngine;

/// <summary>
/// The gun of a shooting car (StaticDataObjects.ShootingCarIds). Shoot fires a bullet along the
/// barrel, owned by the car, and raises OnTurretShoot for the firing animation.
/// </summary>
public class TurretBehaviour : MonoBehaviour
{
    public delegate void DoOnTurretShoot();
    public event DoOnTurretShoot OnTurretShoot = delegate { };

    public GameObject bulletPrefab;
    public Transform muzzle;
    public float bulletSpeed = 1500f;
    public float cooldown = 0.5f;

    private float _cooldownTimer;

    void Update()
    {
        if (_cooldownTimer > 0f)
        {
            _cooldownTimer -= Time.deltaTime;
        }
    }

    /// <summary>Returns false while the gun is cooling down.</summary>
    public bool Shoot()
    {
        if (_cooldownTimer > 0f)
        {
            return false;
        }
        _cooldownTimer = cooldown;

        if (bulletPrefab != null)
        {
            Transform from = muzzle != null ? muzzle : transform;
            GameObject bullet = Instantiate(bulletPrefab, from.position, from.rotation);
            BulletBehaviour behaviour = bullet.GetComponent<BulletBehaviour>();
            if (behaviour != null)
            {
                behaviour.owner = GetComponentInParent<CarBehavior>();
            }
            Rigidbody2D body = bullet.GetComponent<Rigidbody2D>();
            if (body != null)
            {
                // The barrel points along the car's facing: a mirrored car shoots to the left.
                Vector2 dir = from.right * Mathf.Sign(transform.lossyScale.x);
                body.velocity = dir * bulletSpeed;
            }
        }
        OnTurretShoot();
        return true;
    }
}
