/// <summary>
/// Holds one record with a from side and a to side, stored by CWShortRecordManager as JSON with
/// snake_case keys. time is a long and read is a flag kept with it.
/// </summary>
public class CWShortRecord
{
    public int id;
    public int fromId;
    public int toId;
    public string fromName;
    public string toName;
    public int fromAvatarId;
    public int toAvatarId;
    public int fieldId;
    public int storeId;
    public double useAngle;
    public bool result;
    public double fromAngleChange;
    public double toAngleChange;
    public double addMoney;
    public long time;
    public bool read;
}
