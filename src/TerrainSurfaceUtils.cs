using UnityEngine;

namespace APoM
{
    /// <summary>
    /// Reads the active terrain's splat map.
    /// </summary>
    public static class TerrainSurfaceUtils
    {
        /// <summary>
        /// The index of the texture layer that weighs most at a world position; positions off the
        /// terrain take its nearest edge cell.
        /// </summary>
        public static int GetMainTexture(Vector3 worldPos)
        {
            Terrain terrain = Terrain.activeTerrain;
            TerrainData terrainData = terrain.terrainData;
            Vector3 terrainPos = terrain.transform.position;

            int mapX = (int)Mathf.Clamp((worldPos.x - terrainPos.x) / terrainData.size.x * terrainData.alphamapWidth, 0, terrainData.alphamapWidth - 1);
            int mapZ = (int)Mathf.Clamp((worldPos.z - terrainPos.z) / terrainData.size.z * terrainData.alphamapHeight, 0, terrainData.alphamapHeight - 1);
            float[,,] splatmapData = terrainData.GetAlphamaps(mapX, mapZ, 1, 1);

            int mainIndex = 0;
            for (int i = 1; i < terrainData.alphamapLayers; ++i)
            {
                if (splatmapData[0, 0, i] > splatmapData[0, 0, mainIndex])
                {
                    mainIndex = i;
                }
            }
            return mainIndex;
        }
    }
}
