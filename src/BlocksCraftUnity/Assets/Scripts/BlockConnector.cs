/*
 * On start, a block rounds its X and Y to the nearest multiple of gridSize, then welds itself with
 * a FixedJoint2D to every other collider on blockLayer tagged blockTag within glueCheckRadius.
 * Each weld holds this block's pivot at its current spot in the neighbour's local space. Any
 * neighbour that has not made its own pass yet is told to make it, so gluing spreads through
 * chains of touching blocks. The isFixed flag limits each block to one pass.
 */
using UnityEngine;

public class BlockConnector : MonoBehaviour
{
    public LayerMask blockLayer;
    public float gridSize = 1f;
    public string blockTag = "Block";
    public float glueCheckRadius = 0.6f;
    public int dampRat = 1;
    public int freq = 1000000;
    public int breakForc;
    public int breakTorq;

    /// <summary>
    /// Set on the first connection pass; it blocks repeat passes and so ends the recursion between
    /// neighbours.
    /// </summary>
    private bool isFixed;

    void Start()
    {
        SnapToGrid();
        ConnectToNearbyBlocks();
    }

    /// <summary>
    /// Прилипание к ближайшим ячейкам
    /// </summary>
    void SnapToGrid()
    {
        Vector3 pos = transform.position;
        // With gridSize 1, X 2.4 becomes 2 and 2.6 becomes 3; Z is kept.
        pos.x = Mathf.Round(pos.x / gridSize) * gridSize;
        pos.y = Mathf.Round(pos.y / gridSize) * gridSize;
        transform.position = pos;
    }

    /// <summary>
    /// Соединение с соседними блоками
    /// </summary>
    void ConnectToNearbyBlocks()
    {
        if (isFixed) return;
        // Set before the search, so a neighbour started from here does not call back into this
        // block.
        isFixed = true;

        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, glueCheckRadius, blockLayer);
        foreach (Collider2D col in colliders)
        {
            GameObject neighbor = col.gameObject;
            if (neighbor != gameObject && neighbor.CompareTag(blockTag))
            {
                AttachToBlock(neighbor);
            }
        }
    }

    /// <summary>
    /// Создание соединения
    /// </summary>
    void AttachToBlock(GameObject neighbor)
    {
        FixedJoint2D joint = gameObject.AddComponent<FixedJoint2D>();
        joint.connectedBody = neighbor.GetComponent<Rigidbody2D>();
        joint.autoConfigureConnectedAnchor = false;
        joint.anchor = Vector2.zero;

        // Преобразуем мировые координаты в локальные для правильной соосности
        joint.connectedAnchor = neighbor.transform.InverseTransformPoint(transform.position);
        joint.enableCollision = false;

        // Устанавливаем силу и сопротивление
        joint.breakForce = breakForc;
        joint.breakTorque = breakTorq;
        joint.dampingRatio = dampRat;
        joint.frequency = freq;

        // Соединение в обе стороны
        BlockConnector otherBlock = neighbor.GetComponent<BlockConnector>();
        if (otherBlock != null && !otherBlock.isFixed)
        {
            otherBlock.ConnectToNearbyBlocks();
        }
    }

    /// <summary>
    /// Визуализация радиуса притяжения
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, glueCheckRadius);
    }
}
