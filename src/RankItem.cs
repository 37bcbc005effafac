/// <summary>
/// Holds one ranking row: player id, name, head id, level and the level's update time.
/// </summary>
public class RankItem
{
    public uint iPlayerId;
    public string name;
    public byte headId;

    public ushort iLv;
    public uint iLvUpdateTime;
}
