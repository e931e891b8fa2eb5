using UnityEngine;

// Fog of war: Global.OpenFogOfWarEffect adds it to the main camera on a level map. Once the map's player
// exists, the walls in a square of mapSize around the map become a grid of texSize x texSize cells;
// then each frame the cells the player sees are marked in fogTexture (clear where visible, half where
// explored, opaque elsewhere). Laying fogTexture over the screen is the renderer's part, not rebuilt here.
public class FogOfWarEffect : MonoBehaviour
{
    public float mapSize = 64;      // side of the square, in world units
    public int texSize = 64;        // cells per side
    public float viewRadius = 8;    // the player's view, in world units
    public Texture2D fogTexture;

    private FOWMapData mapData;
    private bool[,] explored;
    private Vector2 firstCell;      // point of cell (0, 0), the square's corner
    private float cellSize;

    void Update()
    {
        Transform player = Global.self.playerInstance;
        if (player == null)
            return;

        if (mapData == null)
        {
            cellSize = mapSize / texSize;
            Vector3 center = Global.self.mapScript.transform.position;
            firstCell = new Vector2(center.x - mapSize / 2, center.y - mapSize / 2);
            mapData = new FOWMapData(texSize, texSize);
            mapData.GenerateMapData(firstCell.x, firstCell.y, cellSize, cellSize, 0);
            explored = new bool[texSize, texSize];
            fogTexture = new Texture2D(texSize, texSize);
        }

        FOWFieldData field = new FOWFieldData(player.position, viewRadius);
        int px = Mathf.RoundToInt((field.position.x - firstCell.x) / cellSize);
        int py = Mathf.RoundToInt((field.position.y - firstCell.y) / cellSize);
        int r = (int)(field.radius / cellSize) + 1;
        Color[] colors = new Color[texSize * texSize];
        for (int i = 0; i < texSize; i++)
        {
            for (int j = 0; j < texSize; j++)
            {
                bool visible = false;
                if (Mathf.Abs(i - px) <= r && Mathf.Abs(j - py) <= r)
                {
                    Vector2 d = new Vector2(firstCell.x + i * cellSize - field.position.x, firstCell.y + j * cellSize - field.position.y);
                    visible = d.sqrMagnitude <= field.radiusSquare && IsLineOpen(px, py, i, j);
                }
                if (visible)
                    explored[i, j] = true;
                colors[j * texSize + i] = visible ? Color.clear : explored[i, j] ? new Color(0, 0, 0, 0.5f) : Color.black;
            }
        }
        fogTexture.SetPixels(colors);
        fogTexture.Apply();
    }

    // No blocked cell between the two cells (the ends themselves are not checked).
    bool IsLineOpen(int x0, int y0, int x1, int y1)
    {
        int steps = Mathf.Max(Mathf.Abs(x1 - x0), Mathf.Abs(y1 - y0));
        for (int k = 1; k < steps; k++)
        {
            int x = Mathf.RoundToInt(x0 + (x1 - x0) * (float)k / steps);
            int y = Mathf.RoundToInt(y0 + (y1 - y0) * (float)k / steps);
            if (x >= 0 && y >= 0 && x < texSize && y < texSize && mapData[x, y])
                return false;
        }
        return true;
    }
}
