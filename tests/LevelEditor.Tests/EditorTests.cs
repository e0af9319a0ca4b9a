/*
 * Exercises the level editor form through its own handlers without ever showing it. Tiles are
 * painted by simulated left clicks on the preview, option rows are ticked and given numbers, and
 * the result is saved with SaveLevel. The file is then read back through LevelSerializer.Load or
 * through OpenLevel on a second editor. xUnit builds a fresh instance for each fact, so every test
 * gets its own Editor and temp file, and Dispose releases both. Press must select a tool before it
 * clicks, and Describe flattens a loaded level into a string so two loads can be compared.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Chronobot;
using LevelEditor;
using Xunit;

// WinForms under mono wants one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LevelEditor.Tests
{
    /// <summary>
    /// The editor's jobs through its own handlers, on a form that is never shown (run under
    /// xvfb-run). With 20 columns the tiles are 40 pixels wide.
    /// </summary>
    public class EditorTests : IDisposable
    {
        private readonly Editor editor = new Editor();
        /// <summary>
        /// A Guid name keeps runs from sharing a file; some tests never create it.
        /// </summary>
        private readonly string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(),
                                                              Guid.NewGuid() + ".level");

        public void Dispose()
        {
            editor.Dispose();
            // File.Delete does not throw when the file is missing, as after the refused save.
            File.Delete(file);
        }

        private static void Press(Editor e, RadioButton tool, int x, int y)
        {
            // Checking the radio button is what picks the tool the click handler applies; the
            // click is one left press with no wheel delta.
            tool.Checked = true;
            e.OnPreviewMouse(e.preview, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        /// <summary>
        /// A path over tiles (0..5, 1), dragged, with the base at its left end and the spawn
        /// point at its right end.
        /// </summary>
        private static void PaintLevel(Editor e)
        {
            // With 40-pixel tiles, x runs 20, 60, …, 220, the centres of columns 0 to 5, and y 60
            // falls in row 1, giving six path tiles.
            for (int x = 20; x <= 220; x += 40)
            {
                Press(e, e.pathTool, x, 60);
            }
            // Pixel 20 is column 0 and 220 is column 5, which the first test checks as the base
            // and spawn X.
            Press(e, e.baseTool, 20, 60);
            Press(e, e.spawnTool, 220, 60);
        }

        private static UserControl Row(UserControl[] rows, Type type)
        {
            // Single throws unless exactly one row in the list has the type, so each option type
            // must appear once per list.
            return rows.Single(r => r.MyType == type);
        }

        private static void SetOptions(Editor e)
        {
            Row(e.victoryRows, typeof(KillWin)).Checked = true;
            Row(e.victoryRows, typeof(KillWin)).N1 = 12;
            Row(e.victoryRows, typeof(TimeWin)).Checked = true;
            Row(e.victoryRows, typeof(TimeWin)).N1 = 90;
            Row(e.victoryRows, typeof(ChainWin)).Checked = true;
            // Only Enemy is ticked; Scout and Boss get only numbers, yet the save test expects
            // waves for both while their Has flags stay false.
            Row(e.enemyRows, typeof(Enemy)).Checked = true;
            Row(e.enemyRows, typeof(ScoutEnemy)).N1 = 5;
            Row(e.enemyRows, typeof(ScoutEnemy)).N2 = 3;
            Row(e.enemyRows, typeof(Boss)).N1 = 30;
            Row(e.enemyRows, typeof(Boss)).N2 = 1;
            Row(e.bombRows, typeof(MagneticBomb)).Checked = true;
            Row(e.bombRows, typeof(Decoy)).Checked = true;
            e.briefing.Text = "Hold the line.";
            // Set after painting, so the clicks above were placed on the 20-column, 40-pixel grid.
            e.columns.Value = 25;
        }

        [Fact]
        public void PaintsPathBaseSpawnPointErasesResetsAndResizes()
        {
            PaintLevel(editor);
            MapPath painted = editor.demoLevel.GetMapPath();
            Assert.Equal(6, painted.path.Count);
            Assert.Equal(0, painted.baseLocations.Single().X);
            Assert.Equal(5, painted.spawnPoints.Single().X);

            // Pixel 140 is column 3, the middle of the path, so six tiles drop to five.
            Press(editor, editor.eraseTool, 140, 60);
            Assert.Equal(5, editor.demoLevel.GetMapPath().path.Count);

            // Changing the column count keeps tiles already painted.
            editor.columns.Value = 40;
            Assert.Equal(40, editor.NumTilesX);
            Assert.Equal(5, editor.demoLevel.GetMapPath().path.Count);

            // Reset leaves no base, so building the map path throws with a message naming the
            // base.
            editor.OnResetClick(null, EventArgs.Empty);
            Exception empty = Assert.ThrowsAny<Exception>(() => editor.demoLevel.GetMapPath());
            Assert.Contains("base", empty.Message);
        }

        [Fact]
        public void SavesALevelWithTheChosenOptions()
        {
            PaintLevel(editor);
            SetOptions(editor);
            editor.SaveLevel(file);

            Level level = LevelSerializer.Load(file);
            Assert.Equal(25, level.NumTilesX);
            Assert.Equal(1, level.mp.NumBases());
            Assert.Equal(1, level.mp.NumSpawnPoints());
            Assert.Equal("Hold the line.", level.Message);
            Assert.True(level.HasDumbEnemy);
            Assert.False(level.HasScoutEnemy || level.HasShootingEnemy || level.HasBosses);
            Assert.True(level.EMEnabled && level.DecoyEnabled);
            Assert.False(level.ProximityEnabled || level.TeleportEnabled);
            // All three ticked conditions land in one win set, and the loss side falls back to a
            // single DefaultLoss.
            Victory[] wins = level.VicSetList.Single().VicConds.ToArray();
            Assert.Equal(3, wins.Length);
            Assert.Equal(12, wins.OfType<KillWin>().Single().Req);
            Assert.Equal(90, wins.OfType<TimeWin>().Single().GetTimeReq());
            Assert.Single(wins.OfType<ChainWin>());
            Assert.IsType<DefaultLoss>(level.LossSetList.Single().LossConds.Single());
            // Waves follow row order and come only from rows with numbers, so plain Enemy gets
            // none.
            Assert.Equal(new[] { "ScoutEnemy 5 3", "Boss 30 1" },
                         level.Waves.Select(w => w.TroopType.Name + " " + w.SpawnTimes + " " + w.WaveSize));
        }

        [Fact]
        public void RefusesToSaveALevelWithoutABase()
        {
            string said = null;
            // Replacing ShowMessage captures the text instead of opening a dialog.
            editor.ShowMessage = delegate(string message) { said = message; };
            Press(editor, editor.pathTool, 20, 60);
            // Spawn goes on the only path tile, and no base is placed.
            Press(editor, editor.spawnTool, 20, 60);

            editor.SaveLevel(file);

            Assert.Equal("You need to specify at least one base!", said);
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void OpensALevelAndShowsItsOptions()
        {
            PaintLevel(editor);
            SetOptions(editor);
            Row(editor.victoryRows, typeof(BossWin)).Checked = true;
            Row(editor.victoryRows, typeof(BossWin)).N1 = 2;
            editor.SaveLevel(file);

            using (Editor opened = new Editor())
            {
                opened.OpenLevel(file);

                Assert.Equal(25, opened.columns.Value);
                Assert.Equal(6, opened.demoLevel.GetMapPath().path.Count);
                Assert.Equal("Hold the line.", opened.briefing.Text);
                // Checked rows come back in row order, not the order they were ticked, and
                // ChainWin, which takes no number, reads -1.
                Assert.Equal(new[] { "KillWin 12", "TimeWin 90", "BossWin 2", "ChainWin -1" },
                             opened.victoryRows.Where(r => r.Checked).Select(r => r.MyType.Name + " " + r.N1));
                // All four enemy rows are listed; the unticked rows still hold their wave numbers.
                Assert.Equal(new[] { "Enemy True 0 0", "ScoutEnemy False 5 3", "ShootingEnemy False 0 0", "Boss False 30 1" },
                             opened.enemyRows.Select(r => r.MyType.Name + " " + r.Checked + " " + r.N1 + " " + r.N2));
                Assert.Equal(new[] { "MagneticBomb", "Decoy" },
                             opened.bombRows.Where(r => r.Checked).Select(r => r.MyType.Name));
            }
        }

        [Fact]
        public void ALevelSavedWithNoWinConditionPlays()
        {
            PaintLevel(editor);
            editor.SaveLevel(file);

            Level level = LevelSerializer.Load(file);
            // A default GameTime and a null second argument are used; the test passes if Update
            // throws nothing.
            level.Update(new Microsoft.Xna.Framework.GameTime(), null);
        }

        /// <summary>
        /// What the game reads of a level besides its map: win sets, waves with their lists, enemy
        /// and bomb types, briefing.
        /// </summary>
        private static string Describe(Level level)
        {
            // Win sets are joined by " | " and conditions within a set by " & ", so OR and AND
            // structure both show in the string.
            return string.Join(" | ", level.VicSetList.Select(set => string.Join(" & ", set.VicConds.Select(v => v.ObjectiveMessage()))))
                + "; " + string.Join(", ", level.Waves.Select(w => w.TroopType.Name + " " + w.SpawnTimes + " " + w.WaveSize + " "
                    + string.Join(" ", w.Immunities.Select(t => t.Name)) + " / " + string.Join(" ", w.CanDisableTypes.Select(t => t.Name))))
                + "; " + level.HasDumbEnemy + level.HasScoutEnemy + level.HasShootingEnemy + level.HasBosses
                + "; " + level.ProximityEnabled + level.EMEnabled + level.TeleportEnabled + level.DecoyEnabled
                + "; " + level.Message;
        }

        [Fact]
        public void OpenThenSaveKeepsTheLevelAndARowsChangeReachesTheFile()
        {
            // The path climbs from the test output folder to the game's shipped level content.
            string levels = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../Chronobot/Content/Levels");
            foreach (string shipped in new[] { "Tutorials/Tutorial01.level", "Level01.level", "Level02.level" })
            {
                string path = System.IO.Path.Combine(levels, shipped);
                editor.OpenLevel(path);
                editor.SaveLevel(file);
                // Opening and resaving must give a level that describes the same as the shipped
                // file.
                Assert.Equal(Describe(LevelSerializer.Load(path)), Describe(LevelSerializer.Load(file)));
            }

            // Level02: its OR sets and its commander tank's lists go with the rows that change.
            Row(editor.victoryRows, typeof(TimeWin)).N1 = 60;
            // After the loop the editor still holds Level02, so these edits apply to it.
            Row(editor.enemyRows, typeof(Boss)).N2 = 2;
            editor.SaveLevel(file);
            Level level = LevelSerializer.Load(file);
            // Level02 loads as a single set holding TimeWin and BossWin, and the edited time must
            // stay in it.
            Assert.Equal(new[] { "TimeWin", "BossWin" }, level.VicSetList.Single().VicConds.Select(v => v.GetType().Name));
            Assert.Equal(60, level.VicSetList.Single().VicConds.OfType<TimeWin>().Single().GetTimeReq());
            EnemyWave boss = level.Waves.Single(w => w.TroopType == typeof(Boss));
            Assert.Equal(2, boss.WaveSize);
            // Once its size row changes, the boss wave is expected to carry no immunities.
            Assert.Empty(boss.Immunities);
        }
    }
}
