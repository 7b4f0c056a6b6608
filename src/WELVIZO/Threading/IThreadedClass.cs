/*
 * Exposes a debug flag telling whether an implementer's threads are enabled.
 */
namespace WELVIZO.Threading
{
    public interface IThreadedClass
    {
        bool DEBUG_isThreadsEnabled { get; }
    }
}
