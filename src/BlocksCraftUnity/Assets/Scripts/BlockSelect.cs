/*
 * Places blocks with the left mouse button. Number keys pick which prefab in blockPrefabs is
 * spawned, and R adds a quarter turn to placeRotation. A click spawns the chosen prefab at the
 * cursor only when that point lies inside at least one rectangle in fields, and it parents the new
 * block under blockParent when one is set.
 */
using UnityEngine;

public class BlockSelect : MonoBehaviour
{
    public GameObject[] blockPrefabs;
    public Transform blockParent;
    private int currentBlockIndex;
    public int placeRotation;

    [System.Serializable]
    public struct Field
    {
        public Vector2 fieldMin;
        public Vector2 fieldMax;
    }

    public Field[] fields; // Массив разных полей (зон строительства)

    void Update()
    {
        for (int i = 0; i < blockPrefabs.Length; i++)
        {
            // Alpha1 + i maps index 0 to key 1, index 1 to key 2, and so on.
            if (Input.GetKeyDown(KeyCode.Alpha1 + i))
            {
                SelectBlockType(i);
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            PlaceBlock();
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            // Grows without limit; only its multiple of 90 degrees matters, so 5 gives the same
            // 450°, that is 90°, as 1.
            placeRotation++;
        }
    }

    private void SelectBlockType(int index)
    {
        if (index >= 0 && index < blockPrefabs.Length)
        {
            currentBlockIndex = index;
            Debug.Log("Selected block type: " + blockPrefabs[currentBlockIndex].name);
        }
    }

    private void PlaceBlock()
    {
        Vector3 spawnPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        spawnPos.z = 0;

        if (!IsWithinAnyField(spawnPos))
        {
            Debug.Log("Cannot place block: outside of all fields.");
            return;
        }

        Quaternion rotation = Quaternion.Euler(0, 0, placeRotation * 90);
        GameObject obj = Instantiate(blockPrefabs[currentBlockIndex], spawnPos, rotation);

        if (blockParent != null)
        {
            obj.transform.SetParent(blockParent);
        }
    }

    private bool IsWithinAnyField(Vector3 position)
    {
        foreach (var field in fields)
        {
            // Bounds are inclusive on every side; with an empty fields array no click places
            // anything.
            if (position.x >= field.fieldMin.x && position.x <= field.fieldMax.x &&
                position.y >= field.fieldMin.y && position.y <= field.fieldMax.y)
            {
                return true;
            }
        }
        return false;
    }
}
