/*
 * Grid data read as one boolean per cell, produced by GenerateMapData.
 */
namespace ZENDADOR.FogOfWar
{
    public interface IFOWMapData
    {
        bool this[int i, int j] { get; }

        bool isPregeneration { get; }

        void GenerateMapData(float beginx, float beginy, float deltax, float deltay, float heightRange);
    }
}
