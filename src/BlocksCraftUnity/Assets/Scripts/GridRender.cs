using UnityEngine;

public class GridRender : MonoBehaviour
{
    public int gridWidth = 10; // Ширина сетки
    public int gridHeight = 10; // Высота сетки
    public float cellSize = 1f; // Размер одной ячейки
    public float offsetX = 0; // Смещение по оси X
    public float offsetY = 0; // Смещение по оси Y
    public Color gridColor = Color.gray; // Цвет сетки
    public float lineThickness = 0.1f; // Толщина линий

    private MeshRenderer meshRenderer;
    private bool isGridVisible = true;


    void Start()
    {
        DrawGrid();
        // This must come after DrawGrid, because DrawGrid is what adds the MeshRenderer.
        meshRenderer = GetComponent<MeshRenderer>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.H))
        {
            ToggleGridVisibility();
        }
    }

    void ToggleGridVisibility()
    {
        isGridVisible = !isGridVisible;
        meshRenderer.enabled = isGridVisible;
    }

    // Метод для рисования сетки с использованием Mesh с толстыми линиями
    void DrawGrid()
    {
        Mesh mesh = new Mesh();

        // Each line uses 4 vertices and 6 indices. A 10×10 grid has 22 lines, giving 88 vertices
        // and 132 indices.
        Vector3[] vertices = new Vector3[(gridWidth + 1) * 4 + (gridHeight + 1) * 4];
        int[] indices = new int[(gridWidth + 1 + gridHeight + 1) * 6];

        int vertexIndex = 0;
        int indexIndex = 0;

        // The half-cell shift puts the lines between snapped points, so with matching settings
        // they frame the cells that GridPlace.SnapToGrid centres blocks in.
        float adjustedOffsetX = offsetX - cellSize / 2; // Смещение всей сетки влево на пол-клетки
        float adjustedOffsetY = offsetY - cellSize / 2; // Смещение всей сетки вниз на пол-клетки

        // Вертикальные линии с толщиной
        for (int x = 0; x <= gridWidth; x++)
        {
            // Example: with cellSize 1 and offset 0, line x = 3 sits at 2.5, spanning 2.45 to 2.55
            // at thickness 0.1.
            float xPos = x * cellSize + adjustedOffsetX; // Применяем смещение
            AddThickLine(vertices, indices, ref vertexIndex, ref indexIndex,
                new Vector3(xPos - lineThickness / 2, adjustedOffsetY, 0),
                new Vector3(xPos + lineThickness / 2, adjustedOffsetY, 0),
                new Vector3(xPos + lineThickness / 2, gridHeight * cellSize + adjustedOffsetY, 0),
                new Vector3(xPos - lineThickness / 2, gridHeight * cellSize + adjustedOffsetY, 0));
        }

        // Горизонтальные линии с толщиной
        for (int y = 0; y <= gridHeight; y++)
        {
            float yPos = y * cellSize + adjustedOffsetY; // Применяем смещение
            AddThickLine(vertices, indices, ref vertexIndex, ref indexIndex,
                new Vector3(adjustedOffsetX, yPos - lineThickness / 2, 0),
                new Vector3(adjustedOffsetX, yPos + lineThickness / 2, 0),
                new Vector3(gridWidth * cellSize + adjustedOffsetX, yPos + lineThickness / 2, 0),
                new Vector3(gridWidth * cellSize + adjustedOffsetX, yPos - lineThickness / 2, 0));
        }

        mesh.vertices = vertices;
        // Vertices must be assigned first, because the triangle indices are checked against the
        // vertex count.
        mesh.triangles = indices;

        // Настройка материала
        MeshRenderer meshRenderer = gameObject.AddComponent<MeshRenderer>();
        meshRenderer.material = new Material(Shader.Find("Sprites/Default"));
        meshRenderer.material.color = gridColor; // Цвет сетки

        // Добавляем Mesh на объект
        gameObject.AddComponent<MeshFilter>().mesh = mesh;
    }

    // Метод для добавления толстых линий
    void AddThickLine(Vector3[] vertices, int[] indices, ref int vertexIndex, ref int indexIndex, Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3)
    {
        // Добавляем 4 вершины для линии
        vertices[vertexIndex] = v0;
        vertices[vertexIndex + 1] = v1;
        vertices[vertexIndex + 2] = v2;
        vertices[vertexIndex + 3] = v3;

        // Индексы для отрисовки двух треугольников (прямоугольника)
        indices[indexIndex] = vertexIndex;
        indices[indexIndex + 1] = vertexIndex + 1;
        indices[indexIndex + 2] = vertexIndex + 2;

        indices[indexIndex + 3] = vertexIndex;
        indices[indexIndex + 4] = vertexIndex + 2;
        indices[indexIndex + 5] = vertexIndex + 3;

        vertexIndex += 4; // Переходим к следующему набору вершин
        indexIndex += 6;  // Переходим к следующему набору индексов
    }

    // Рисуем сетку в сцене для отладки
    void OnDrawGizmos()
    {
        Gizmos.color = Color.gray;

        // Рисуем сетку с учетом смещения
        for (int x = 0; x <= gridWidth; x++)
        {
            for (int y = 0; y <= gridHeight; y++)
            {
                Vector3 gridPosition = new Vector3(x * cellSize + offsetX, y * cellSize + offsetY, 0);
                Gizmos.DrawSphere(gridPosition, 0.1f);
            }
        }
    }
}
