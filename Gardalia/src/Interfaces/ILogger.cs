/*
 * ILogName exposes one log name; ILogger exposes three log paths, several logging methods,
 * FlushAll and an explicit Dispose.
 */
namespace Gardalia.Interfaces
{
    public interface ILogName
    {
        string LogName { get; }
    }
    public interface ILogger
    {
        string LogPath1 { get; }
        string LogPath2 { get; }
        string LogPath3 { get; }
        
        void FlushAll();
        void LogEvent(object sender, string evt);
        void LogEvent2(string evt);
        void LogEvent3(string evt);
        void LogEvent4(string evt);
        void Dispose();
    }
}
