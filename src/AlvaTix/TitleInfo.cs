/*
 * Holds static text tables for titles and tips, plus a random-name list that is loaded once, on
 * demand.
 */
using System;

namespace AlvaTix
{
    public class TitleInfo
    {
        public static string[] arrTitleName = {"耐久魔王", "技术达人", "击杀最多", "好基友", "伤害爆表", "命不该绝", "蘑菇暴食者", "开场表演", "3杀", "4杀", "5杀", "6杀", "7杀", "8杀", "9杀", "10杀", "打酱油"};
        public static string[] arrTipsInfo = {"拼命吃水晶，获得全部技能", "只有获得全部技能，揍人胜算才高哦", "只有获得全部技能，揍人胜算才高哦", "跟你的队友一前一后夹击一个敌人", "吃到满级，你的战斗生涯才算开始", "如果等级太低，就偷偷吃蘑菇升到满级 ", "叫上队友抢下第一个菇霸，是制胜关键", "比赛前期，要拼命吃水晶，切忌恋战"};
        public static string[] arrRandomName = null;

        
        public static void initRandomName()
        {
            // Loads only while the list is null and keeps every newline-separated element as an
            // entry, with no line skipped, unlike the other CSV loaders.
            if(arrRandomName==null) arrRandomName = GameUtils.LoadCsv("random_name").Split('\n');
        }
    }
}
