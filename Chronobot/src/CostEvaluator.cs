namespace Chronobot
{
    /// <summary>
    /// Tells the path search how far ahead to look and what entering a tile costs, in seconds on
    /// top of the travel time. Enemies shun tiles near live bombs and, a little, tiles other
    /// enemies stand on.
    /// </summary>
    public class CostEvaluator
    {
        /// <summary>
        /// Seconds of travel the search expands in full before finishing paths by plain distance.
        /// </summary>
        public const float FORESIGHT_SECONDS = 5f;
        /// <summary>
        /// Cost of a tile within one tile of a live bomb.
        /// </summary>
        public const float DANGER_COST = 10f;
        /// <summary>
        /// Cost of a tile another enemy stands on.
        /// </summary>
        public const float ENEMY_COST = 1f;

        /// <summary>
        /// How far ahead the search expands, in seconds; never negative.
        /// </summary>
        public float ForesightSeconds()
        {
            return FORESIGHT_SECONDS;
        }

        /// <summary>
        /// The cost of entering tile at time seconds from now.
        /// </summary>
        public virtual float Eval(MapTile tile, float time)
        {
            float cost = 0;
            if (tile.inDanger())
                cost += DANGER_COST;
            if (tile.hasEnemies())
                cost += ENEMY_COST;
            return cost;
        }
    }
}
