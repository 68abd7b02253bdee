/*
 * Holds one store definition read by CWManager from the buildings table. nextLevelId points to the
 * record of the next upgrade level.
 */
using UnityEngine;

public class CWBuildingData
{
    public int id;
    public CWBuildingType type;
    public string name;
    public int level;
    public string image;
    public Vector2 imageOffset;
    public double cost;
    public int nextLevelId;
    public string content;
}
