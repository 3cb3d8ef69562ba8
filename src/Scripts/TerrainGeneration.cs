/*
 * Fills a terrain heightmap with Perlin noise. Each sample's grid fraction is scaled by the
 * tileSize argument, not the field, so larger values give more hills.
 */
using UnityEngine;

public class TerrainGeneration : MonoBehaviour {
	
	public int tileSize = 10;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	public void GenerateHeights(Terrain terrain, float tileSize)
	{
		float[,] heights = new float[terrain.terrainData.heightmapWidth,terrain.terrainData.heightmapHeight]; 
		
		for(int w=0;w<terrain.terrainData.heightmapWidth;w++)
		{
			for(int h=0;h<terrain.terrainData.heightmapHeight;h++)
			{
				
				// Dividing by 10 keeps heights within roughly the lowest tenth of the terrain's
				// height range.
				heights[w,h] = Mathf.PerlinNoise( ( ( (float)w/(float)terrain.terrainData.heightmapWidth)*tileSize),( ((float)h/(float)terrain.terrainData.heightmapHeight)*tileSize)  )/10;
				
			}	
		}	
		
		terrain.terrainData.SetHeights(0,0,heights);
		
	}
	
}
