/*
 * Makes an object a one-shot explosive. When a collision's relative speed times
 * collision.otherRigidbody's mass reaches minimumForceToExplode, it spawns the optional effect,
 * pushes each Rigidbody2D found on a collider within explosionRadius away from its centre with
 * explosionForce, and destroys itself.
 */
using UnityEngine;

public class detonation : MonoBehaviour
{
    [Header("Explosion Settings")]
    public float explosionRadius = 3f;
    public float explosionForce = 500f;
    public GameObject explosionEffect;

    [Header("Activation Threshold")]
    public float minimumForceToExplode = 10f;
    public bool logImpactForce = false;

    private bool hasExploded = false;

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (hasExploded) return;

        // Example: a relative speed of 5 and a mass of 2 give 10, which meets the default
        // threshold of 10.
        float impactForce = collision.relativeVelocity.magnitude * collision.otherRigidbody.mass;

        if (logImpactForce)
            Debug.Log($"Impact force: {impactForce} (Minimum needed: {minimumForceToExplode})");

        if (impactForce >= minimumForceToExplode)
        {
            Explode();
            // Makes later collisions, reported before the object is actually removed, do nothing.
            hasExploded = true;
        }
    }

    void Explode()
    {
        // Визуальный эффект взрыва
        if (explosionEffect != null)
        {
            Instantiate(explosionEffect, transform.position, Quaternion.identity);
        }

        // Находим все объекты в радиусе взрыва
        Collider2D[] objectsHit = Physics2D.OverlapCircleAll(transform.position, explosionRadius);

        foreach (Collider2D hit in objectsHit)
        {
            Rigidbody2D rb = hit.GetComponent<Rigidbody2D>();
            if (rb != null)
            {
                Vector2 direction = (hit.transform.position - transform.position).normalized;
                // The push has the same size anywhere inside the radius, and a body with several
                // colliders on its own object is pushed once for each of them.
                rb.AddForce(direction * explosionForce);
            }
        }

        Destroy(gameObject); // Уничтожаем пиротехнику
    }

    // Визуализация радиуса взрыва
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, explosionRadius);
    }
}
