using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Chronobot.Screens;

namespace Chronobot
{
    /// <summary>
    /// Screen for a running level; keeps the bot's health and money between levels and restarts.
    /// </summary>
    public class LevelView : IExitableScreen
    {
        //contains the level associated with this screen,
        //additional logic: bomb selection, main screen drawing,
        //victory/death screen drawing.
        const int MIN_LEVEL_MONEY = 30000;
        const int BONUS_MONEY = 10000;
        Level l;
        List<string> levels;
        List<IScreen> childScreens = new List<IScreen>();
        BombSelector bombSel;
        MessageScreen introSceen;
        EscMenu escMenu;
        bool tutMode;
        int currLevel;
        bool back;
        bool skipKeyWasUp;
        bool restartKeyWasUp;
        internal static Texture2D[] backgrounds;
        static Texture2D tutBackground;

        /// <summary>
        /// the current background number: 0 or 1
        /// </summary>
        int bgNum;

        /// <summary>
        /// the money to save during the game
        /// </summary>
        Money botMoney;

        /// <summary>
        /// the health to save during the game
        /// </summary>
        Health botHealth;
/// <summary>
/// creates the screen of the current level
/// </summary>
/// <param name="levels">the list of serialized levels</param>
/// <param name="startLevel">the level to start at</param>
/// <param name="tutorial">Wheter the selected level is a tutorial</param>
/// <param name="sb">the sound bank used for playing music</param>
        public LevelView(List<string> levels, int startLevel,bool tutorial,SoundBank sb)
        {
            this.levels = levels;
            currLevel = startLevel;
            tutMode = tutorial;
            bgNum = 0;
            back = false;
            botHealth = null;
            botMoney = null;
            initCurrLevel(sb);
        }

        private void initCurrLevel(SoundBank sb)
        {
            try
            {
                if (tutMode)
                    sb.PlayCue("tutorialMusic");
                else sb.PlayCue("levelMusic");
            }
            catch (Exception) { }
            // Entering a level saves it to the progress list before loading, so the player can
            // start from it later.
            string levelPath = levels.ElementAt<string>(currLevel);
            SaveProgress(levelPath);
            this.l = LevelSerializer.Load(levelPath);
            

            // Alternates between the two backgrounds on each load, including restarts.
            bgNum = 1 - bgNum;

            // Child screens are rebuilt per load; the old instances are removed first so none
            // appears twice.
            if (childScreens.Contains(bombSel))
                childScreens.Remove(bombSel);
//bomb selector         
            bombSel = new BombSelector(true, this.l.ProximityEnabled, this.l.EMEnabled, this.l.TeleportEnabled,this.l.DecoyEnabled);
            childScreens.Add(bombSel);
            
            if (childScreens.Contains(introSceen))
                childScreens.Remove(introSceen);
//objective and briefing screen
            StringBuilder obj = new StringBuilder();
            obj.AppendLine(" Objectives: LINE_BREAK ");

            if (childScreens.Contains(escMenu))
                childScreens.Remove(escMenu);
//escape Menu
             escMenu = new EscMenu();
             escMenu.shouldExit = false;

            foreach (Victory v in this.l.VictoryConditions)
            {
                obj.AppendLine(v.ObjectiveMessage());
                obj.Append(" LINE_BREAK ");
            }

            if (this.l.VictoryConditions.Count == 0)
            {
                foreach (AndVicCondSet vs in this.l.VicSetList)
                {
                    foreach (Victory v in vs.VicConds)
                    {
                        obj.AppendLine(v.ObjectiveMessage());
                        obj.Append(" LINE_BREAK ");
                    }
                }
            }

            if (!this.l.Message.Equals(""))
            {
                obj.AppendLine(" Briefing: LINE_BREAK ");
                obj.AppendLine(this.l.Message);
                obj.Append(" LINE_BREAK LINE_BREAK ");
            }
            introSceen = new MessageScreen(obj.ToString(), new Rectangle(0, 0, GameEngine.GAME_SCREEN_WIDTH, GameEngine.GAME_SCREEN_HEIGHT),Color.White,0.7f);
            childScreens.Add(introSceen);

            // Health and money are captured only on the first load; later loads reuse the values
            // carried or reset to.
            if (botHealth == null)
            {
                botHealth = new Health(this.l.board.bot.MyHealth.CurrentHealth);
                botMoney = new Money();
                botMoney.Amount = this.l.board.bot.Money.Amount;
            }
        }

        /// <summary>
        /// load the static textures of game: backgrounds and childScreens
        /// </summary>
        /// <param name="manager"></param>
        public static void LoadContent(ContentManager manager)
        {
            BombSelector.LoadContent(manager);
            Base.LoadContent(manager);
            MessageScreen.LoadContent(manager);
            EscMenu.LoadContent(manager);
            backgrounds = new Texture2D[2];
            backgrounds[0] = manager.Load<Texture2D>("images\\background02");
            backgrounds[1] = manager.Load<Texture2D>("images\\background03");
            tutBackground = manager.Load<Texture2D>("images\\backgroundTutorial");
        }

/// <summary>
/// draw the current level, the background and its childScreens. (the pause screen is a child screen)
/// </summary>
        public void Draw(SpriteBatch sb)
        {   
            sb.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, GameEngine.ScaleMatrix);
            Texture2D texture;
            if (tutMode)
                texture = tutBackground;
            else texture = backgrounds[bgNum];

            sb.Draw(texture, new Rectangle(0, 0, GameEngine.GAME_SCREEN_WIDTH, GameEngine.GAME_SCREEN_HEIGHT), Color.White);
            sb.End();

            l.Draw(sb);
            foreach (IScreen s in childScreens)
                s.Draw(sb);
        }

/// <summary>
/// updates the current screen and its childScreens, manages the keys commands (differents from those that appear in main
/// menu and level selection screen): continue (F2 + Left Shift), reset (R), back (continue on the last level, or leaving
/// from the escape menu), open and close escape menu(Esc), objectives and briefing (O).
/// </summary>
/// <param name="t"></param>
        public void Update(GameTime t,SoundBank sb)
        {
//"Continue" key command
            bool pressedCont = l.MoveOn || (Keyboard.GetState().IsKeyDown(Keys.F2) && Keyboard.GetState().IsKeyDown(Keys.LeftShift) && skipKeyWasUp);
            // Continue moves on only when a next level exists; on the last level the same key
            // leaves the screen instead.
            bool cont = pressedCont && (currLevel < this.levels.Count - 1);
            // Continue fires once per press: both keys must be released before another press
            // counts.
            skipKeyWasUp = (!Keyboard.GetState().IsKeyDown(Keys.F2) || !Keyboard.GetState().IsKeyDown(Keys.LeftShift));
            // Restart, too, fires once per press of R.
            bool pressedRestart = Keyboard.GetState().IsKeyDown(Keys.R) && restartKeyWasUp;
            restartKeyWasUp = !Keyboard.GetState().IsKeyDown(Keys.R);
//update money:            
            if (Keyboard.GetState().IsKeyDown(Keys.M) && Keyboard.GetState().IsKeyDown(Keys.N) && Keyboard.GetState().IsKeyDown(Keys.Y))
            {
                l.board.bot.Money.Amount += BONUS_MONEY;
            }

            if (cont)
            {
//move on to next level
                string nextLevel = levels.ElementAt<string>(currLevel + 1);
                SaveProgress(nextLevel);
                // The bot is carried into the next level: its board, controller board and
                // waypoints are pointed at the new level before it replaces the loaded bot.
                Robot oldBot = l.board.bot;
                currLevel = currLevel + 1;
                initCurrLevel(sb);
                oldBot.MyBoard = l.board;
                oldBot.Controller.board = l.board;
                oldBot.Controller.WayPoints.Clear();
                l.board.bot = oldBot;
                botHealth.CurrentHealth = oldBot.MyHealth.CurrentHealth;
                // Carried money is raised to at least 30000, then the bonus is added, so 12000
                // becomes 40000 and 45000 becomes 55000.
                botMoney.Amount = oldBot.Money.Amount < MIN_LEVEL_MONEY ? MIN_LEVEL_MONEY : oldBot.Money.Amount;
                botMoney.Amount += BONUS_MONEY;
                l.board.bot.Money.Amount = botMoney.Amount;
                l.board.bot.MyHealth.CurrentHealth = botHealth.CurrentHealth;
            }       
            else
            {
                //restart
                if (l.Back || pressedRestart)
                {
                    initCurrLevel(sb);
                    l.board.bot.MyHealth.CurrentHealth = botHealth.CurrentHealth;
                    l.board.bot.Money.Amount = botMoney.Amount;
                }//back
                else if ((pressedCont && !cont) || escMenu.ParentShouldExit)
                    back = true;
            }

//  Esc open
            if (Keyboard.GetState().IsKeyDown(Keys.Escape) && !childScreens.Contains(escMenu))
            {
                childScreens.Add(escMenu);
                escMenu.shouldExit = false;
            }
//  objective-briefing open
            if (Keyboard.GetState().IsKeyDown(Keys.O) && !childScreens.Contains(introSceen))
            {
                childScreens.Add(introSceen);
                introSceen.ResetExited();
            }

            foreach (IScreen s in childScreens)
            {
                s.Update(t, sb);
            }
//update only if the pause screen is not opened
            if (childScreens.Contains(introSceen))
            {    
                if (introSceen.Exited())
                    childScreens.Remove(introSceen);
                else return;
            }
            if (childScreens.Contains(escMenu))
            {
                if (escMenu.Exited())
                    childScreens.Remove(escMenu);
                else return;
            }



            // The bomb the bot places follows the selector's current index every frame.
            l.board.bot.CurrentBomb = BombSelector.bombs[bombSel.ActiveIndex];
            // The level is not updated while the right mouse button is held.
            if (MouseMapped.GetState().RightButton == ButtonState.Released)
                l.Update(t,sb);
        }

        public bool Exited()
        {
           return back;
        }

/// <summary>
/// save the finished level to the progress list and write it on file.
/// </summary>
/// <param name="path"></param>
        private void SaveProgress(string path)
        {
            if (!MainMenu.levelProgress.Contains(path))
            {
                MainMenu.levelProgress.Add(path);
                LevelSerializer.SaveProgress(MainMenu.levelProgress,MainMenu.PROGRESS_PATH);
            }
        }
    }
}
