/*
 * Declares a contract requiring implementers to provide one parameterless, void TimerUpdate
 * method.
 */
namespace LuaFramework
{
    public interface ITimerBehaviour
    {
        void TimerUpdate();
    }
}
