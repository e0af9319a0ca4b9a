namespace Chronobot.Screens
{
    /// <summary>
    /// Health points and lives of the robot. The owner decides what happens at zero health.
    /// </summary>
    public class Health
    {
        public int CurrentHealth { get; set; }
        public int Lives { get; set; }

        /// <summary>
        /// Starts at full health with the given lives.
        /// </summary>
        public Health(int maxHealth, int lives)
        {
            CurrentHealth = maxHealth;
            Lives = lives;
        }

        /// <summary>
        /// Keeps only a health value, as LevelView does between restarts.
        /// </summary>
        public Health(int currentHealth)
        {
            CurrentHealth = currentHealth;
        }
    }
}
