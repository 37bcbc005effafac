/*
 * Parses a mission list: a count, then an id and finish count for each mission, then a hero id.
 * Each mission's status is derived by comparing its finish count with the configured count. The
 * list is then sorted with finished missions first, then by id.
 */
using System.Collections.Generic;
using System.Linq;
using AlvaTix;

public class MissionItem
	{
	public byte iMissionId;
    public byte iFinishCount; 
    public byte iMissionStatu;//注意这个值是自己创建的，用来排序的，下面的analysis里面会解析。
	}
public class MissionInfo
{
	public byte iNum;//任务数量.
    public List<MissionItem> arrList;
    public byte iHeroId;
	
    public  void Analysis(NetBitStream bitStream)
	{
		iNum = bitStream.ReadByte();

        arrList = new List<MissionItem>();
        for (int i = 0; i < iNum; i++)
        {
            MissionItem item = new MissionItem();
            item.iMissionId = bitStream.ReadByte();
            item.iFinishCount = bitStream.ReadByte();
            // The configured count decides the status: with a count of 5, a finish count of 5 or
            // more gives 1, while 3 gives 0.
            MissionCs cs = MissionCs.GetMissionCsByIdSelf(item.iMissionId);
            //判断任务是完成了还是进行中，1是完成，0是进行中
            if (item.iFinishCount >= cs.count)
            {
                //任务完成了
                item.iMissionStatu = 1;
            }
            else
            {
                //任务没完成
                item.iMissionStatu = 0; 
            }
            arrList.Add(item);
        }
        
        // The hero id follows every mission entry in the stream, so it can only be read after the
        // loop.
        iHeroId = bitStream.ReadByte();

        //对游戏任务状态排序一下，先按状态，然后按任务id;
        //已完成的放前面。
        arrList = arrList.OrderBy(item => -item.iMissionStatu).ThenBy(item => item.iMissionId).ToList();
    }
}
