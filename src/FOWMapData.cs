using UnityEngine;
using ZENDADOR.FogOfWar;

// The fog of war's obstacle grid: a cell is blocked where a wall (layer Metaballs) covers its point.
public class FOWMapData : IFOWMapData
{
    private bool[,] blocked;

    public FOWMapData(int width, int height)
    {
        blocked = new bool[width, height];
    }

    public bool this[int i, int j] { get { return blocked[i, j]; } }

    public bool isPregeneration { get; private set; }

    // heightRange is not used: the walls are 2D colliders.
    public void GenerateMapData(float beginx, float beginy, float deltax, float deltay, float heightRange)
    {
        int wallMask = 1 << LayerMask.NameToLayer("Metaballs");
        for (int i = 0; i < blocked.GetLength(0); i++)
            for (int j = 0; j < blocked.GetLength(1); j++)
                blocked[i, j] = Physics2D.OverlapPoint(new Vector2(beginx + i * deltax, beginy + j * deltay), wallMask) != null;
        isPregeneration = true;
    }
}
