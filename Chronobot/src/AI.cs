using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Chronobot
{
    public class AI
    {
        private CostEvaluator evaler;
        public List<MapTile> Goals { get; set; }

        public const float MAX_ALERT = 100;
        public const float MIN_ALERT = 10;

        /// <summary>
        /// the probability that a bot refreshes its AI per second when it is at alertness MAX_ALERT
        /// </summary>
        public const float MAX_PROB = 1f / 300;

        /// <summary>
        /// how alert bots are right now
        /// </summary>
        public static float Alertness { get; set; }

        /// <summary>
        /// Bots get more alert when something dies
        /// </summary>
        public static void NotifyDeath() {
            // Has no upper bound; a death adds the same amount as the alertness floor.
            Alertness += MIN_ALERT;
        }

        /// <summary>
        /// Bots get more alert when a bomb is placed
        /// </summary>
        public static void NotifyBombPlace() {
            Alertness += 2f;
        }

        /// <summary>
        /// Bots get more alert when a bomb blows up
        /// </summary>
        public static void NotifyBombBlow() {
            Alertness += 5f;
        }

        /// <summary>
        /// Bots get less alert as time passes
        /// </summary>
        public static void Update() {
            // Decay of about 1/60 per call; at 60 updates a second alertness falls to roughly 37%
            // after one second, then holds at MIN_ALERT.
            Alertness *= 0.98333335f;
            if (Alertness < MIN_ALERT) {
                Alertness = MIN_ALERT;
            }
        }

        /// <summary>
        /// returns the probability that a bot refreshes its AI
        /// </summary>
        public static float RefreshProb() {
            // Scales linearly with alertness, e.g. at alertness 50 this is 1/300 * 0.5 = 1/600;
            // alertness is not capped at MAX_ALERT, so the result can exceed MAX_PROB.
            return MAX_PROB * Alertness / MAX_ALERT;
        }

        public AI(List<MapTile> goal)
        {
            evaler = new CostEvaluator();
            Goals = goal;
        }

        /// <summary>
        /// Bosses use a BossEvaluator built from themselves instead of the default cost evaluator.
        /// </summary>
        public AI(List<MapTile> goal, Boss me) {
            evaler = new BossEvaluator(me);
            Goals = goal;
        }

        /// <summary>
        /// Picks a random path based on its probability of being the best path, generated according to the following formula:
        ///     choosing the ith best path has probability proportional to: (1 / path.cost)^pickiness
        /// </summary>
        /// <param name="obj">An object representing the object that will be following the resulting path.</param>
        /// <param name="t">The amount of time elapsed.</param>
        /// <param name="b">The board.</param>
        public Path PickPath(GameObject obj, GameTime t, Board b) {
            List<Path> allPaths = b.GetBestPaths(Evaluator(), t, obj, Goals, NumPathsConsidered());
            allPaths.Sort(Path.Comparison);

            // Returns null when no path reaches any goal, so callers must handle null.
            if (allPaths.Count == 0) { return null; }

            // get total reciprocal cost
            double total = 0;
            // Sized to the considered count; entries past allPaths.Count stay zero and are never
            // read.
            double[] costs = new double[NumPathsConsidered()];
            for (int i = 0; i < NumPathsConsidered() && i < allPaths.Count; i++)
            {
                // Adding 1 keeps a zero-cost path finite; weights for costs 0 and 1 are 1 and
                // 1/128 with pickiness 7.
                costs[i] = Math.Pow(1 / (allPaths[i].Cost + 1), Pickiness());
                total += costs[i];
            }

            // pick the path
            double on = rand.NextDouble() * total;
            // Walks the sorted weights until the random draw is used up; draws on the boundary go
            // to the earlier, cheaper path.
            for (int i = 0; i < NumPathsConsidered() && i < allPaths.Count; i++) {
                on -= costs[i];
                if (on <= 0) {
                    return allPaths[i];
                }
            }

            // Reached only if rounding leaves a positive remainder after all weights are
            // subtracted.
            throw new OverflowException("Overflow in AI.PickPath(); this shouldn't really happen, maybe prob of a path was infinity somehow");
        }

        /// <summary>
        /// returns the number of paths that PickPath() takes into account
        /// </summary>
        public int NumPathsConsidered()
        {
            return 5;
        }

        /// <summary>
        /// returns how picky the AI is, on a scale of 0 to infinity where 0 is completely random and infinity is always the best path
        /// </summary>
        public float Pickiness()
        {
            return 7;
        }

        public CostEvaluator Evaluator()
        {
            return evaler;
        }

        private static Random rand = new Random();
    }
}
