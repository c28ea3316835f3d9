using UnityEngine;

public class BlockManager : MonoBehaviour
{
    private Rigidbody2D rb;

    void Start()
    {
        // Получаем компонент Rigidbody2D
        rb = GetComponent<Rigidbody2D>();
        // The block stays kinematic where it was placed until Space makes it dynamic.
        rb.isKinematic = true; // Включаем статическое состояние
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            MakeBlocksFall();
        }
         // Every BlockManager reacts to the same key press, so D removes all of them in one frame.
         if (Input.GetKeyDown(KeyCode.D))
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// При нажатии пробела блоки отвалятся
    /// </summary>
    void MakeBlocksFall()
    {
        rb.isKinematic = false;
    }
}
