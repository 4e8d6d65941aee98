/*
 * Runs one player weapon: each frame it reads the fire button, fires hitscan rays from the camera
 * when the cooldown allows, then advances a timed reload. Semi-automatic guns fire on the press
 * and automatic guns fire while the button is held. Loaded ammo and reserve rounds are separate
 * counts, and a finished reload moves rounds into the magazine. ResetState lets the inventory drop
 * a pending reload when the gun is put away.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
    [SerializeField] private Animator anim;
    [SerializeField] private Camera cam;
    [SerializeField] private LayerMask enemyMask;
    [SerializeField] private bool isAutomatic;
    [SerializeField] private int maxAmmo = 10;
    [SerializeField] private float damage = 5f;
    [SerializeField] private float range = 50f;
    [SerializeField] private float fireSpeed = 1f;
    [SerializeField] private int rounds = 500;
    [SerializeField] private float reloadTime = 2f;
    [SerializeField] private ParticleSystem flash;
    [SerializeField] private AudioSource shootSound;
    [SerializeField] private int rays = 1;
    [SerializeField] private float spread = 1f;
    [SerializeField] private float recoilMin;
    [SerializeField] private float recoilMax = 0.1f;
    /// <summary>
    /// Rounds currently loaded, from zero up to maxAmmo; rounds holds the reserve.
    /// </summary>
    private int ammo;
    /// <summary>
    /// Time.time before which Shoot does nothing; with fireSpeed 1 shots are at least one second
    /// apart.
    /// </summary>
    private float nextFire;
    private bool isReloading;
    private float reloadFinish;

    public float Damage
    {
        get => damage;
        set => damage = value;
    }

    public int Ammo { get { return ammo; } }
    public int MaxAmmo { get { return maxAmmo; } }
    public int Rounds { get { return rounds; } set { rounds = value; } }

    private void Start()
    {
        ammo = maxAmmo;
    }

    private void Update()
    {
        if ((Input.GetButtonDown("Fire1") && !isAutomatic) || (Input.GetButton("Fire1") && isAutomatic))
        {
            Shoot();
        }

        // Called every frame, not only on input, so a started reload finishes once its timer runs
        // out even if no key is pressed.
        Reload();
    }

    private void Shoot()
    {
        if (Time.time >= nextFire && !isReloading)
        {
            // The cooldown starts even when the magazine is empty, so an empty trigger pull also
            // blocks firing for 1/fireSpeed seconds.
            nextFire = Time.time + 1f / fireSpeed;
            
            if (ammo > 0)
            {
                anim.SetTrigger("play");
                flash.Play();
                shootSound.Play();
                cam.GetComponent<MouseLook>().ApplyRecoil(recoilMin, recoilMax);
                
                //show all rays
                for (int i = 0; i < rays; i++)
                {
                    // Adds a random offset of up to spread on each axis to the forward vector and
                    // renormalizes, so a larger spread gives a wider cone; each ray gets its own
                    // offset.
                    Vector3 randDir = (cam.transform.forward + new Vector3(Random.Range(-spread, spread), Random.Range(-spread, spread), Random.Range(-spread, spread))).normalized;
                    Debug.DrawRay(cam.transform.position, randDir * range, Color.red, 1000f);
                    
                    RaycastHit hit;
                    if (Physics.Raycast(cam.transform.position, randDir, out hit, range, enemyMask))
                    {
                        Enemy enemy = hit.transform.GetComponent<Enemy>();
                        if (enemy)
                        {
                            // Each ray that hits applies full damage, so with several rays one
                            // shot can damage the same enemy several times.
                            enemy.Health -= damage;
                        }
                    }
                }
                
                // One round is used per shot, however many rays it fires.
                ammo--;
            }
        }
    }

    private void Reload()
    {
        // A reload starts only if none is running, reserve rounds remain and the magazine is not
        // full.
        if (Input.GetKeyDown(KeyCode.R) && !isReloading && rounds > 0 && ammo < maxAmmo)
        {
            isReloading = true;
            reloadFinish = Time.time + reloadTime;
            anim.SetTrigger("reload");
        }

        if (isReloading && Time.time >= reloadFinish)
        {
            isReloading = false;
            reloadFinish = 0;

            // Loads what fits or what is left, whichever is smaller: maxAmmo 10, ammo 3, rounds 4
            // gives req 4, so ammo becomes 7 and rounds 0.
            int req = Mathf.Min(maxAmmo - ammo, rounds);
            ammo += req;
            rounds -= req;
        }
    }

    public void ResetState()
    {
        // Rebind followed by Update(0) puts the animator back in its default state at once, so a
        // reload animation does not carry over.
        anim.Rebind();
        anim.Update(0f);
        // Clears a pending reload without loading any rounds, leaving ammo and rounds unchanged.
        isReloading = false;
        reloadFinish = 0f;
    }
}
