// Stand-in for the Umeng analytics service: an event is only written to the log.
namespace Umeng
{
    public static class Analytics
    {
        public static void Event(string eventId)
        {
            UnityEngine.Debug.Log("Umeng event: " + eventId);
        }
    }
}
