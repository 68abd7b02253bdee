/*
 * Holds one map field: its table settings plus its saved state. buildingId starts at -1, is set to
 * the store's id when built, and is set to 0 when CWManager.DestoryStore clears the field.
 */
using UnityEngine;

public class CWFieldData
{
    public int id;
    public CWBuildingType type;
    public string name;
    public Vector2 pos;
    public double cost;
    public string image;
    public int lockfield;
    public CWFieldState state;
    public int buildingId = -1;
    public CWFieldBuildingState buildState;
    public long buildStateBegin;
    public long buildStateDuration;
    public double buildAddMoney;
}
