/*
 * Tracks a block's hit points and destroys the block when they run out. Each collision with a
 * Spike-tagged object subtracts DamageFromSpike at once, while Drill-tagged contacts are counted
 * on enter and exit and Update drains DamageFromDrill per touching drill every frame. Q toggles
 * isDestroyMode, and clicking the block while Q is held destroys it.
 */
using UnityEngine;

public class BlockDamaging : MonoBehaviour
{
    public bool isDestroyMode = true;
    public int blockHp = 100;
    public int DamageFromSpike = 40;
    public int DamageFromDrill = 1;
    public int DrillTouchingCount;

    /// <summary>
    /// Подбив блока шипами и сверлами
    /// </summary>
    void OnCollisionEnter2D(Collision2D col)
    {
        Debug.Log("Блок коснулся чего-то");
        if (col.gameObject.tag == "Spike")
        {
            Debug.Log("Блок коснулся шипа");
            blockHp -= DamageFromSpike;
        }
        else if (col.gameObject.tag == "Drill")
        {
            Debug.Log("Блок коснулся дрели");
            DrillTouchingCount++;
        }

        if (blockHp <= 0)
        {
            Destroy(gameObject);
        }
    }


    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "Drill")
        {
            Debug.Log("Блок перестал касаться дрели");
            DrillTouchingCount--;
        }
    }

    void Update()
    {
        // Per-frame drain: with 100 hp, DamageFromDrill 1 and two drills, hp reaches 0 after 50
        // frames and the block goes on frame 51, when hp first falls below zero.
        blockHp -= DamageFromDrill * DrillTouchingCount;
        if (blockHp < 0)
        {
            Destroy(gameObject);
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            if (isDestroyMode)
            {
                isDestroyMode = false;
                return;
            }
            isDestroyMode = true;
        }
    }
    /// <summary>
    /// Удерживая "Q", нажать на блок - уничтожить
    /// </summary>
    void OnMouseDown()
    {
        if (Input.GetKey(KeyCode.Q))
        {
            Destroy(gameObject);
        }
    }

}
