/*
 * Declares one operation that acts on a LevelView; each implementer supplies its meaning.
 */
namespace Chronobot
{
    interface IPreviousData
    {
        void Run(LevelView l);
    }
}
