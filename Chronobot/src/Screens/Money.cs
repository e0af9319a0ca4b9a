namespace Chronobot.Screens
{
    /// <summary>
    /// The robot's funds: bombs are paid from it and kills add to it.
    /// </summary>
    public class Money
    {
        public int Amount { get; set; }

        public Money()
        {
        }
    }
}
