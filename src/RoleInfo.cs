/// <summary>
/// Holds a player's account fields. The three arrays are created with fixed lengths of 10, 4 and 3,
/// so code that fills them by index must stay within those bounds.
/// </summary>
public class RoleInfo
{
    public uint playerId;
    public ushort lv;
    public uint diamond;
    public uint money;
    public byte[] arrRoleLock = new byte[10];
    public byte[] arrFinishCount = new byte[4];
    public ushort[] arrCDTime = new ushort[3];
    public byte headId;

    public byte bHelp;
    public string name;

    public byte iGameTimes;
    public byte isNewFishBy;
    public byte iZhouka;
    public byte iYueka;
    public byte iZhoukaTimes;
    public byte iYuekaTimes;
    public byte iNewHero;
    public byte iBeBangDing;
    public byte iYears;
    public uint iRechangMoney;
    public byte iLockHero;
    public ushort rotaryCDTime;
    public byte currentSeason;

}
