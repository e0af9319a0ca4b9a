/*
 * Lets an object write its state to a Writer and restore it from a Reader.
 */
namespace Chronobot
{
    public interface ISaveable
    {
        void SaveState(Writer w);
        void LoadState(Reader r);
    }
}
