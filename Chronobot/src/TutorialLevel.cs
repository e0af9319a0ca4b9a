/*
 * Runs a tutorial as a sequence of lessons, advanced by Update once per call. Update asks
 * failedLesson and finishedLesson, both gated on messageDismissed, and calls initLesson to restart
 * the current lesson or move to the next one. initLesson clears messageDismissed and stores the
 * new lesson. When the FINISH lesson's message is dismissed, Update sets finished, which the
 * nested victory condition reports to the level as a win.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronobot
{
    class TutorialLevel : Level
    {
        const int TILE_COUNT_X = 30;
        /// <summary>
        /// Set only by Update, once FINISH is reached and its message dismissed;
        /// TutorialVictoryCondition.checkWin reads it through a cast.
        /// </summary>
        public bool finished;

        class TutorialVictoryCondition : Victory
        {
            /// <summary>
            /// Public and mutable, returned unchanged by ObjectiveMessage, so callers can replace
            /// the objective text at any time.
            /// </summary>
            public string MESSAGE = "NOTHING YET";            

            /// <summary>
            /// Throws InvalidCastException when given a Level that is not a TutorialLevel, so this
            /// condition fits only this class.
            /// </summary>
            public override bool checkWin(Level l)
            {
                return ((TutorialLevel)l).finished;
            }

            public override void SaveState(Writer w)
            {
            }

            public override void LoadState(Reader r)
            {
            }



            public override string ObjectiveMessage()
            {
                return MESSAGE;
            }
        }

        /// <summary>
        /// Declaration order is the lesson order: Update reaches the next lesson by adding one to
        /// curLesson, so inserting or reordering members changes the tutorial sequence.
        /// </summary>
        internal enum Lesson
        {
            START,
            MOVE,
            BOMB_PLACE,
            CHAIN,
            WAYPOINT,
            BOMB_SELECT,
            INTRO_EM,
            INTRO_PROX,
            INTRO_TELE,
            INTRO_DECOY,
            HOTKEYS,
            FINISH,
        }

        /// <summary>
        /// While this is false, failedLesson and finishedLesson both return false, so no lesson
        /// changes until the current lesson's message has been dismissed.
        /// </summary>
        bool messageDismissed = false;
        Lesson curLesson = Lesson.START;
        public void Update(GameTime t, SoundBank sb) {


            //INIT LESSON IF NEEDED
            if (failedLesson())
                initLesson(curLesson);
            // Checked after the failure test; if the lesson was just restarted, initLesson cleared
            // messageDismissed, so this returns false and one call cannot both restart and
            // advance.
            if (finishedLesson())
                initLesson(curLesson + 1);
            if (messageDismissed && curLesson == Lesson.FINISH) {
                finished = true;
            }

        }

        void initLesson(Lesson newLesson) {
            // Clearing this makes the new lesson wait for its own message to be dismissed before
            // it can fail, finish, or end the tutorial.
            messageDismissed = false; //reset this thing
            curLesson = newLesson;
            switch(curLesson) {
                case Lesson.START:
                    break;
                case Lesson.MOVE:
                    break;
                case Lesson.BOMB_PLACE:
                    break;
                case Lesson.CHAIN:
                    break;
                case Lesson.WAYPOINT:
                    break;
                case Lesson.BOMB_SELECT:
                    break;
                case Lesson.INTRO_EM:
                    break;
                case Lesson.INTRO_PROX:
                    break;
                case Lesson.INTRO_TELE:
                    break;
                case Lesson.INTRO_DECOY:
                    break;
                case Lesson.HOTKEYS:
                    break;
                case Lesson.FINISH:
                    break;
            }
        }

        bool finishedLesson() {
            if (!messageDismissed)
                return false;

            switch (curLesson) {
                case Lesson.START:
                    break;
                case Lesson.MOVE:
                    break;
                case Lesson.BOMB_PLACE:
                    break;
                case Lesson.CHAIN:
                    break;
                case Lesson.WAYPOINT:
                    break;
                case Lesson.BOMB_SELECT:
                    break;
                case Lesson.INTRO_EM:
                    break;
                case Lesson.INTRO_PROX:
                    break;
                case Lesson.INTRO_TELE:
                    break;
                case Lesson.INTRO_DECOY:
                    break;
                case Lesson.HOTKEYS:
                    break;
                // FINISH never reports completion, so Update never adds one past the last enum
                // member.
                case Lesson.FINISH:
                    return false;
            }
            return false;


        }

        bool failedLesson() {
            if (!messageDismissed)
                return false;

            switch (curLesson) {
                case Lesson.START:
                    break;
                case Lesson.MOVE:
                    break;
                case Lesson.BOMB_PLACE:
                    break;
                case Lesson.CHAIN:
                    break;
                case Lesson.WAYPOINT:
                    break;
                case Lesson.BOMB_SELECT:
                    break;
                case Lesson.INTRO_EM:
                    break;
                case Lesson.INTRO_PROX:
                    break;
                case Lesson.INTRO_TELE:
                    break;
                case Lesson.INTRO_DECOY:
                    break;
                case Lesson.HOTKEYS:
                    break;
                // FINISH cannot fail, so once it is reached the tutorial is not restarted.
                case Lesson.FINISH:
                    return false;
            }
            return false;
        }




        public void Draw(SpriteBatch sb) {
            base.Draw(sb);                       
        }
    }
}
