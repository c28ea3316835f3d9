/*
 * Drives a body like a rocket. Update reads keys to keep currentThrottle between 0.1 and 1 and
 * applies turning torque, and FixedUpdate pushes the body along its local up axis with maxThrust
 * times the throttle. The optional particles and sound follow the same throttle in Start and in
 * UpdateEngineEffects: emission is throttle × 100, volume is throttle × 0.8, and pitch is 0.8 plus
 * half the throttle.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class RocketEngineControl : MonoBehaviour
{
    [Header("Thrust Settings")]
    public float maxThrust = 10f;
    public float throttleSpeed = 2f;
    public float rotationSpeed = 100f;
    private float currentThrottle = 0.5f;

    [Header("Effects")]
    public ParticleSystem engineParticles;
    public AudioSource engineSound;

    private Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        if (engineParticles)
        {
            var emission = engineParticles.emission;
            emission.rateOverTime = currentThrottle * 100f;
            engineParticles.Play();
        }

        if (engineSound)
        {
            engineSound.volume = currentThrottle * 0.8f;
            engineSound.pitch = 0.8f + currentThrottle * 0.5f;
            engineSound.Play();
        }
    }

    void Update()
    {
        HandleInput();
        UpdateEngineEffects();
    }

    void FixedUpdate()
    {
        ApplyPhysics();
    }

    /// <summary>
    /// Левый Shift - дать ход двигателю.
    /// Левый Ctrl - сбавить обороты.
    /// Стрелка вправо/влево - повернуться.
    /// </summary>
    void HandleInput()
    {
        // Газ
        float throttleInput = Input.GetKey(KeyCode.LeftShift) ? 1 : (Input.GetKey(KeyCode.LeftControl) ? -1 : 0);
        // With throttleSpeed 2, holding Shift takes 0.45 s to go from 0.1 to 1; the 0.1 floor
        // keeps thrust from ever reaching zero.
        currentThrottle = Mathf.Clamp(currentThrottle + throttleInput * throttleSpeed * Time.deltaTime, 0.1f, 1f);

        // Поворот
        float rotationInput = Input.GetAxis("Horizontal");
        // Negated so positive Horizontal input, such as the right arrow, gives clockwise torque.
        rb.AddTorque(-rotationInput * rotationSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Физика двигателя.
    /// </summary>
    void ApplyPhysics()
    {
        // Направление тяги
        Vector2 thrustDirection = transform.up;

        // Сила тяги
        rb.AddForce(thrustDirection * maxThrust * currentThrottle);
    }

    /// <summary>
    /// Обновление эффектов двигателя.
    /// </summary>
    void UpdateEngineEffects()
    {
        // Returns before the sound code too, so without particles the sound keeps the values set
        // in Start.
        if (!engineParticles) return;

        // Частицы
        var emission = engineParticles.emission;
        emission.rateOverTime = currentThrottle * 100f;

        // Звук
        if (engineSound)
        {
            engineSound.volume = currentThrottle * 0.8f;
            engineSound.pitch = 0.8f + currentThrottle * 0.5f;
        }
    }
}
