namespace Chronobot
{
    /// <summary>
    /// The boss's cost evaluator: like CostEvaluator, but only live bombs the boss is not immune
    /// to make a tile dangerous.
    /// </summary>
    public class BossEvaluator : CostEvaluator
    {
        private Boss boss;

        public BossEvaluator(Boss boss)
        {
            this.boss = boss;
        }

        public override float Eval(MapTile tile, float time)
        {
            float cost = 0;
            if (InDangerForBoss(tile))
                cost += DANGER_COST;
            if (tile.hasEnemies())
                cost += ENEMY_COST;
            return cost;
        }

        /// <summary>
        /// MapTile.inDanger for this boss: the 3x3 block around tile, checked for live bombs of a
        /// type the boss is not immune to.
        /// </summary>
        private bool InDangerForBoss(MapTile tile)
        {
            Board board = boss.MyBoard;
            for (int i = -1; i < 2; i++)
            {
                for (int j = -1; j < 2; j++)
                {
                    MapTile near = board[tile.X + i, tile.Y + j];
                    if (near == null)
                        continue;
                    foreach (GameObject o in near.Objs)
                    {
                        Bomb bomb = o as Bomb;
                        if (bomb != null && !bomb.Exploded && !boss.ImmuneTo(bomb.GetType()))
                            return true;
                    }
                }
            }
            return false;
        }
    }
}
