namespace Scrpts.Game01
{
    /// <summary>
    /// Dialogue window. In this version only its opening and closing by name are used
    /// (WindowManager preloads it, Window_Aprise closes it); the missions that would start chats
    /// are not part of the code.
    /// </summary>
    public class Window_Chat : WindowBase
    {
    }
}
