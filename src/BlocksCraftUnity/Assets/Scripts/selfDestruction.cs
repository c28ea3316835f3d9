using UnityEngine;

public class selfDestruction : MonoBehaviour
{
    public float destroyDelay = 1f; // Время до уничтожения

    /// <summary>
    /// The object is destroyed destroyDelay seconds after Start, so with the default 1 it is gone
    /// one second after it appears.
    /// </summary>
    void Start()
    {
        // Самоликвидация без добивания из-за дурацких коллайдеров
        Destroy(gameObject, destroyDelay);
    }
}
