using UnityEngine;

public class GridPlace : MonoBehaviour
{
    public int gridWidth = 10; // Ширина сетки
    public int gridHeight = 10; // Высота сетки
    public float cellSize = 1f; // Размер одной ячейки
    public float offsetX = 0; // Смещение по оси X
    public float offsetY = 0; // Смещение по оси Y

    public GameObject blockPrefab; // Префаб блока для размещения

    void Update()
    {
        if (Input.GetMouseButtonDown(0)) // На ЛКМ ставим блок
        {
            // Получаем позицию курсора мыши
            Vector3 mousePosition = GetMouseWorldPosition();

            // Вычисляем координаты ячейки на сетке с учетом смещения
            Vector3 snappedPosition = SnapToGrid(mousePosition);

            // Если ячейка находится в пределах сетки, размещаем блок
            if (IsInsideGrid(snappedPosition))
            {
                PlaceBlock(snappedPosition);
            }
        }
    }

    // Метод для получения координат мыши в мировых координатах
    private Vector3 GetMouseWorldPosition()
    {
        Vector3 mousePosition = Input.mousePosition;
        // Using the near plane depth keeps the point in front of the camera. SnapToGrid later sets
        // z to 0.
        mousePosition.z = Camera.main.nearClipPlane; // Чтобы мышь оставалась на той же плоскости
        return Camera.main.ScreenToWorldPoint(mousePosition);
    }

    // Метод для привязки позиции курсора к сетке с учетом смещения
    private Vector3 SnapToGrid(Vector3 position)
    {
        // Рассчитываем координаты ячейки на сетке с учетом смещения
        float x = Mathf.Round((position.x - offsetX) / cellSize) * cellSize + offsetX;
        // Example: with cellSize 1 and offsetX 0.5, x 2.2 gives round(1.7) = 2, so the block lands
        // at 2.5.
        float y = Mathf.Round((position.y - offsetY) / cellSize) * cellSize + offsetY;
        return new Vector3(x, y, 0);
    }

    // Метод для проверки, находится ли позиция внутри сетки
    private bool IsInsideGrid(Vector3 position)
    {
        // Определяем границы сетки с учетом смещения
        float gridMinX = offsetX;
        // The upper edge is exclusive. With width 10, size 1 and offset 0, snapped x values 0 to 9
        // pass and 10 does not.
        float gridMaxX = offsetX + gridWidth * cellSize;
        float gridMinY = offsetY;
        float gridMaxY = offsetY + gridHeight * cellSize;

        // Проверяем, находится ли точка в пределах сетки
        return position.x >= gridMinX && position.x < gridMaxX &&
               position.y >= gridMinY && position.y < gridMaxY;
    }

    // Метод для размещения блока в нужной позиции
    private void PlaceBlock(Vector3 position)
    {
        // Nothing checks for a block already in the cell, so clicking it again places another
        // block at the same position.
        Instantiate(blockPrefab, position, Quaternion.identity);
    }

    // Отображение линий сетки для наглядности
    void OnDrawGizmos()
    {
        Gizmos.color = Color.gray;

        // Рисуем сетку с учетом смещения
        for (int x = 0; x <= gridWidth; x++)
        {
            // This draws gridWidth+1 by gridHeight+1 points, including the excluded upper edge.
            for (int y = 0; y <= gridHeight; y++)
            {
                Vector3 gridPosition = new Vector3(x * cellSize + offsetX, y * cellSize + offsetY, 0);
                Gizmos.DrawSphere(gridPosition, 0.1f);
            }
        }
    }
}
