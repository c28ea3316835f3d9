/*
 * Keeps one preview copy of the selected prefab under the cursor. Start spawns it, Update moves it
 * to the mouse each frame, and R or a number key destroys the current copy and spawns a new one
 * with the new rotation or prefab.
 */
using UnityEngine;

public class BlockVisualising : MonoBehaviour
{
    public GameObject[] blockPrefabs;
    private int currentBlockIndex;
    public GameObject newBlock;
    public int placeRotation;

    void Start()
    {
        Vector3 spawnPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        spawnPos.z = 0;
        Quaternion rotation = Quaternion.Euler(0, 0, placeRotation * 90);
        // Until a number key is pressed, currentBlockIndex is 0, so the first prefab is shown.
        newBlock = Instantiate(blockPrefabs[currentBlockIndex], spawnPos, rotation);
    }

    void Update()
    {
        PlaceBlock();
        if (Input.GetKeyDown(KeyCode.R))
        {
            placeRotation++;
            CreateBlock();
        }
        // Change block type on key press (keys 1, 2, 3, etc.)
        for (int i = 0; i < blockPrefabs.Length; i++)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1 + i))
            {
                SelectBlockType(i);
                CreateBlock();
            }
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

    private void CreateBlock()
    {
        Vector3 spawnPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        spawnPos.z = 0;
        Quaternion rotation = Quaternion.Euler(0, 0, placeRotation * 90);
        // The old copy is destroyed before the replacement is made, so only one preview exists at
        // a time.
        Destroy(newBlock);
        newBlock = Instantiate(blockPrefabs[currentBlockIndex], spawnPos, rotation);
    }

    private void PlaceBlock()
    {
        Vector3 spawnPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        spawnPos.z = 0;
        // Only the position follows the mouse; the rotation stays as it was when the copy was
        // created.
        newBlock.transform.position = spawnPos;
    }
}
