namespace Game02
{
    /// <summary>
    /// Guide/illustration flag names kept in the mission data (GetQuidData/SaveQuidData).
    /// </summary>
    public static class QuidName
    {
        public const string PlayPCM13Illustration = "PlayPCM13Illustration";
    }

    /// <summary>
    /// Operation flag names kept in the mission data (GetOpreationData/SaveOperationData).
    /// </summary>
    public static class OperationName
    {
        public const string PCM12RedMgr = "PCM12RedMgr";
        public const string PCM15PlayGame = "PCM15PlayGame";
    }

    /// <summary>
    /// Chat paragraph ids (rows of tg_gamedata/Chats) for Window_Chat.ChargeStartChat.
    /// </summary>
    public static class ChatName
    {
        public const string PCM13_1 = "PCM13_1";
        public const string PCM15_1 = "PCM15_1";
        public const string PCM15_2 = "PCM15_2";
        public const string PCM15_3 = "PCM15_3";
        public const string PCM15_4 = "PCM15_4";
    }
}
