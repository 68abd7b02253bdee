namespace GameLogic
{
    public enum SceneTouchState
    {
        Idle,
        Draging,
        Scaling
    }

    public static class UIUtil
    {
        // The touch controllers call this before they read Screen; nothing here needs setting up.
        public static void Init()
        {
        }
    }
}
