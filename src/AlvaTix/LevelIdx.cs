namespace AlvaTix
{
    /// <summary>
    /// 场景的 build index
    /// </summary>
    public enum LevelIdx
    {
        SCENE_LOGIN = 0,
    }
}
