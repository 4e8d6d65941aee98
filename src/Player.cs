/*
 * Holds the player's health and drives the health bar. When health drops to zero or below, it runs
 * the death sequence once: it turns off weapons, inventory, look and movement, knocks the camera
 * loose as a physics body, and slows time. It also signals the music and shows the death screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    [SerializeField] private float maxHealth = 50f;
    [SerializeField] private GameObject cam;
    [SerializeField] private float deathForce = 10f;
    [SerializeField] private float deathForceRadius = 5f;
    [SerializeField] private InventoryHandler inv;
    
    private float health;
    public float MaxHealth { get => maxHealth; }
    public float Health { get => health; set => health = value; }
    public InventoryHandler Inventory { get => inv; }
    private Slider healthSlider;
    public bool IsDead;

    private void Start()
    {
        health = maxHealth;
        healthSlider = GameObject.FindGameObjectWithTag("Healthbar").GetComponent<Slider>();
    }

    private void Update()
    {
        // The slider shows health as a fraction of the maximum, for example 25 of 50 shows 0.5.
        healthSlider.value = health / maxHealth;

        // IsDead is set at the end of Death, so the sequence runs only once even though health
        // stays at or below zero.
        if (health <= 0 && !IsDead)
        {
            Death();
        }
    }

    public void Damage(float damage)
    {
        // Health is not clamped here, so it can go below zero.
        health -= damage;
    }

    private void Death()
    {
        inv.enabled = false;

        var guns = gameObject.GetComponentsInChildren<Gun>();
        foreach(Gun gun in guns)
        {
            gun.enabled = false;
        }
        cam.GetComponent<MouseLook>().enabled = false;
        GetComponent<Movement>().enabled = false;

        // Detaching the camera lets it fall on its own once the body's scripts stop.
        cam.transform.parent = null;

        SphereCollider ownCollider = cam.AddComponent<SphereCollider>();
        ownCollider.center = new Vector3(0, -0.25f, -0.5f);
        ownCollider.radius = 0.8f;
        
        Rigidbody camRb = cam.AddComponent<Rigidbody>();
        // The blast origin is the player position shifted by up to 5 units on each axis, so the
        // camera is knocked in a different direction each time.
        camRb.AddExplosionForce(deathForce, transform.position + new Vector3(Random.Range(-5f, 5f), Random.Range(-5f, 5f), Random.Range(-5f, 5f)), deathForceRadius);

        Time.timeScale = 0.1f;
        // Scaling the physics step with time keeps physics smooth in slow motion: 0.1 × 0.02 gives
        // 0.002.
        Time.fixedDeltaTime = Time.timeScale * 0.02f;

        GameObject.FindGameObjectWithTag("BackgroundMusic").GetComponent<Animator>().SetTrigger("dead");
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<UIHandler>().ShowDeath();

        Cursor.lockState = CursorLockMode.None;

        IsDead = true;
    }

    public void Heal(float amount)
    {
        // Caps health at the maximum: health 45 healed by 10 with max 50 gives 50.
        if (health + amount > MaxHealth)
        {
            health = MaxHealth;
            return;
        }

        health += amount;
    }
}
