/*
 * Draws a minimap in a fixed screen rectangle: each OnGUI scales the world x and z of the player,
 * the target and the enemies to map pixels with GetMapPos and draws an icon box centered on each
 * point. World (0, 0) maps to the bottom-left corner, and sceneWidth and sceneHeight give the
 * world extent, which must be non-zero.
 */
using System;
using UnityEngine;

[Serializable]
public class Map : MonoBehaviour
{
    public GUIStyle miniMap;
    public Transform player;
    public Transform target;
    public Transform[] enemy;
    public GUIStyle playerIcon;
    public GUIStyle enemyIcon;
    public GUIStyle targetIcon;
    public float mapOffSetX = 762;
    public float mapOffSetY = 510;
    public float mapWidth = 200;
    public float mapHeight = 200;
    public float sceneWidth;
    public float sceneHeight;
    public float iconSize = 10;
    public float iconHalfSize;

    public virtual void Update()
    {
        // Recomputed every frame so inspector changes to iconSize carry through to icon centering.
        iconHalfSize = iconSize / 2;
    }

    public virtual float GetMapPos(float pos, float mapSize, float sceneSize)
    {
        // Linear scaling, e.g. world x 250 in a 500-wide scene on a 200-pixel map gives 100; a
        // sceneSize of 0 gives infinity or NaN.
        return pos * mapSize / sceneSize;
    }

    public virtual void OnGUI()
    {
        // Inside the group, rect coordinates are relative to the map's top-left corner.
        GUI.BeginGroup(new Rect(mapOffSetX, mapOffSetY, mapWidth, mapHeight), miniMap);
        float playerMapX = GetMapPos(player.transform.position.x, mapWidth, sceneWidth);
        float playerMapZ = GetMapPos(player.transform.position.z, mapHeight, sceneHeight);
        float playerIconX = playerMapX - iconHalfSize;
        // GUI y grows downward, so z is negated and offset by mapHeight to put world z = 0 at the
        // bottom; map z 50 on a 200-pixel map with a 10-pixel icon gives 200 - 50 - 5 = 145.
        float playerIconZ = playerMapZ * -1 - iconHalfSize + mapHeight;
        GUI.Box(new Rect(playerIconX, playerIconZ, iconSize, iconSize), string.Empty, playerIcon);
        float targetMapX = GetMapPos(target.transform.position.x, mapWidth, sceneWidth);
        float targetMapZ = GetMapPos(target.transform.position.z, mapHeight, sceneHeight);
        float targetIconX = targetMapX - iconHalfSize;
        float targetIconZ = targetMapZ * -1 - iconHalfSize + mapHeight;
        GUI.Box(new Rect(targetIconX, targetIconZ, iconSize, iconSize), string.Empty, targetIcon);
        // Only the first enemy.Length - WeaponScript.enemy1 entries are drawn; with 5 enemies and
        // a value of 2, indices 0 to 2.
        for (int i = 0; i < enemy.Length - WeaponScript.enemy1; i++)
        {
            float enemyMapX = GetMapPos(enemy[i].transform.position.x, mapWidth, sceneWidth);
            float enemyMapZ = GetMapPos(enemy[i].transform.position.z, mapHeight, sceneHeight);
            float enemyIconX = enemyMapX - iconHalfSize;
            float enemyIconZ = enemyMapZ * -1 - iconHalfSize + mapHeight;
            GUI.Box(new Rect(enemyIconX, enemyIconZ, iconSize, iconSize), string.Empty, enemyIcon);
        }
        GUI.EndGroup();
    }
}
