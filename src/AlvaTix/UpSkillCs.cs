/*
 * Plain data holder with an id, name, description, three level values and a current level in
 * iNowLv. It has no logic.
 */
namespace AlvaTix
{
    public class UpSkillCs
    {
        public int iId;
        public string name;
        public int iLv1;
        public int iLv2;
        public int iLv3;
        public string des;
        public int iNowLv;
        public UpSkillCs()
        {
        }
    }
}
