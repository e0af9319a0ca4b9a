using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Chronobot;

namespace LevelEditor
{
    /// <summary>
    /// The editor's window: the preview the level is painted on, the painting tools, the level's
    /// options as rows of UserControl, and Open and Save of .level files.
    /// </summary>
    public class Editor : Form
    {
        private const int DEFAULT_NUM_TILES_X = 20;
        private const int MAX_OPTION_VALUE = 9999;

        /// <summary>
        /// Columns of the edited board; DemoLevel reads it when it builds its board.
        /// </summary>
        public int NumTilesX { get; private set; }

        public int WorldWidth { get { return GameEngine.GAME_SCREEN_WIDTH; } }

        public int WorldHeight { get { return GameEngine.GAME_SCREEN_HEIGHT; } }

        /// <summary>
        /// Tells the user something; a message box unless replaced (the tests read it instead).
        /// </summary>
        internal Action<string> ShowMessage;

        internal Panel preview;
        internal RadioButton pathTool;
        internal RadioButton baseTool;
        internal RadioButton spawnTool;
        internal RadioButton eraseTool;
        internal NumericUpDown columns;
        internal TextBox briefing;
        internal UserControl[] victoryRows;
        internal UserControl[] enemyRows;
        internal UserControl[] bombRows;
        internal DemoLevel demoLevel;

        private GraphicsDevice device;

        /// <summary>
        /// The level last opened, and what its win and enemy rows showed then: what a row cannot
        /// show (win sets joined by OR, several waves of a type, a wave's lists) is saved from the
        /// opened level while its rows still show that.
        /// </summary>
        private Level opened;
        private Dictionary<UserControl, string> shownOnOpen = new Dictionary<UserControl, string>();

        public Editor()
        {
            NumTilesX = DEFAULT_NUM_TILES_X;
            ShowMessage = delegate(string message) { MessageBox.Show(this, message, Text); };
            Text = "Chronobot Level Editor";
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            ClientSize = new System.Drawing.Size(1280, 720);

            preview = new Panel();
            preview.BorderStyle = BorderStyle.FixedSingle;
            // The inside of the border is the world, so a pixel there is a pixel of the level.
            preview.Location = new System.Drawing.Point(10, 10);
            preview.ClientSize = new System.Drawing.Size(WorldWidth, WorldHeight);
            preview.Paint += OnPreviewPaint;
            preview.MouseDown += OnPreviewMouse;
            preview.MouseMove += OnPreviewMouse;
            Controls.Add(preview);

            AddLabel(this, "Briefing:", 10, 618, 200);
            briefing = new TextBox();
            briefing.Multiline = true;
            briefing.ScrollBars = ScrollBars.Vertical;
            briefing.SetBounds(10, 638, WorldWidth, 72);
            Controls.Add(briefing);

            BuildToolControls();
            BuildOptionRows();

            PresentationParameters parameters = new PresentationParameters();
            parameters.BackBufferWidth = WorldWidth;
            parameters.BackBufferHeight = WorldHeight;
            device = new GraphicsDevice(GraphicsAdapter.DefaultAdapter, DeviceType.Hardware, preview.Handle,
                                        parameters);
            GameGraphics.Initialize(device, WorldWidth, WorldHeight);
            ContentHolder.GameContent.Initialize(new ContentManager(new ServiceContainer(), "Content"));
            demoLevel = new DemoLevel(this);
        }

        #region Building the controls
        private void BuildToolControls()
        {
            GroupBox tools = AddGroup("Tool", 820, 10, 220, 200);
            pathTool = AddTool(tools, "Path", 20);
            baseTool = AddTool(tools, "Base", 44);
            spawnTool = AddTool(tools, "Spawn point", 68);
            eraseTool = AddTool(tools, "Erase", 92);
            pathTool.Checked = true;

            AddLabel(tools, "Columns:", 10, 124, 70);
            columns = AddNumber(tools, 85, 122, 60);
            columns.Minimum = 4;
            columns.Maximum = 100;
            columns.Value = NumTilesX;
            columns.ValueChanged += OnColumnsChanged;

            AddButton(tools, "Reset", 10, 160, OnResetClick);
            AddButton(this, "Open...", 1050, 310, OnOpenClick);
            AddButton(this, "Save...", 1160, 310, OnSaveClick);
        }

        private void BuildOptionRows()
        {
            GroupBox wins = AddGroup("Win conditions (all must hold)", 820, 220, 220, 300);
            victoryRows = new UserControl[]
            {
                AddRow(wins, typeof(KillWin), "KillWin (kills)", 1),
                AddRow(wins, typeof(TimeWin), "TimeWin (seconds)", 1),
                AddRow(wins, typeof(BossWin), "BossWin (bosses)", 1),
                AddRow(wins, typeof(ChainWin), "ChainWin", 0),
                AddRow(wins, typeof(DecoyWin), "DecoyWin", 0),
                AddRow(wins, typeof(EMWin), "EMWin", 0),
                AddRow(wins, typeof(MoveWin), "MoveWin", 0),
                AddRow(wins, typeof(PlaceWin), "PlaceWin", 0),
                AddRow(wins, typeof(ProxWin), "ProxWin", 0),
                AddRow(wins, typeof(TeleWin), "TeleWin", 0),
                AddRow(wins, typeof(WayPtWin), "WayPtWin", 0)
            };

            GroupBox enemies = AddGroup("Enemies", 1050, 10, 220, 150);
            AddLabel(enemies, "random      wave at (s) / size", 10, 18, 200);
            enemyRows = new UserControl[]
            {
                AddRow(enemies, typeof(Enemy), "Enemy", 2),
                AddRow(enemies, typeof(ScoutEnemy), "ScoutEnemy", 2),
                AddRow(enemies, typeof(ShootingEnemy), "ShootingEnemy", 2),
                AddRow(enemies, typeof(Boss), "Boss", 2)
            };

            GroupBox bombs = AddGroup("Bombs (besides countdown)", 1050, 170, 220, 130);
            bombRows = new UserControl[]
            {
                AddRow(bombs, typeof(MotionDetectBomb), "MotionDetectBomb", 0),
                AddRow(bombs, typeof(MagneticBomb), "MagneticBomb", 0),
                AddRow(bombs, typeof(TeleportingBomb), "TeleportingBomb", 0),
                AddRow(bombs, typeof(Decoy), "Decoy", 0)
            };
        }

        private GroupBox AddGroup(string text, int x, int y, int width, int height)
        {
            GroupBox group = new GroupBox();
            group.Text = text;
            group.SetBounds(x, y, width, height);
            Controls.Add(group);
            return group;
        }

        private static Label AddLabel(Control parent, string text, int x, int y, int width)
        {
            Label label = new Label();
            label.Text = text;
            label.SetBounds(x, y, width, 18);
            parent.Controls.Add(label);
            return label;
        }

        private static RadioButton AddTool(Control parent, string text, int y)
        {
            RadioButton tool = new RadioButton();
            tool.Text = text;
            tool.SetBounds(10, y, 200, 22);
            parent.Controls.Add(tool);
            return tool;
        }

        private static NumericUpDown AddNumber(Control parent, int x, int y, int width)
        {
            NumericUpDown number = new NumericUpDown();
            number.Maximum = MAX_OPTION_VALUE;
            number.SetBounds(x, y, width, 22);
            parent.Controls.Add(number);
            return number;
        }

        private static Button AddButton(Control parent, string text, int x, int y, EventHandler onClick)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(x, y, 90, 26);
            button.Click += onClick;
            parent.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Adds a row below the parent's last one: a check box and up to two numbers, 0 to
        /// MAX_OPTION_VALUE.
        /// </summary>
        private static UserControl AddRow(Control parent, System.Type type, string text, int numbers)
        {
            int y = 20;
            foreach (Control control in parent.Controls)
            {
                y = Math.Max(y, control.Bottom + 2);
            }
            CheckBox box = new CheckBox();
            box.Text = text;
            box.SetBounds(10, y, numbers == 2 ? 110 : 150, 22);
            parent.Controls.Add(box);
            NumericUpDown n1 = null;
            NumericUpDown n2 = null;
            if (numbers == 1)
            {
                n1 = AddNumber(parent, 160, y, 52);
            }
            else if (numbers == 2)
            {
                n1 = AddNumber(parent, 120, y, 48);
                n2 = AddNumber(parent, 170, y, 42);
            }
            return new UserControl(type, box, n1, n2);
        }
        #endregion

        #region Preview
        /// <summary>
        /// Draws the level and the tile grid with the XNA renderer on the preview's handle.
        /// </summary>
        private void OnPreviewPaint(object sender, PaintEventArgs e)
        {
            device.Clear(Color.Black);
            demoLevel.Draw();

            // Tiles are as the Board cuts them: a whole-pixel width per column, and as many rows of
            // that width as fit, each a whole pixel high.
            int tileWidth = WorldWidth / NumTilesX;
            int numTilesY = (int)(WorldHeight / (WorldWidth / (float)NumTilesX));
            int tileHeight = WorldHeight / numTilesY;
            for (int i = 0; i <= NumTilesX; i++)
            {
                DrawGridLine(i * tileWidth, 0, i * tileWidth, numTilesY * tileHeight);
            }
            for (int j = 0; j <= numTilesY; j++)
            {
                DrawGridLine(0, j * tileHeight, NumTilesX * tileWidth, j * tileHeight);
            }
            device.Present();
        }

        private void DrawGridLine(int x1, int y1, int x2, int y2)
        {
            VertexPositionColor[] line =
            {
                new VertexPositionColor(new Vector3(x1, y1, 0), Color.Gray),
                new VertexPositionColor(new Vector3(x2, y2, 0), Color.Gray)
            };
            GameGraphics.Instance.LineDrawer.DrawLines(line, SpriteBlendMode.None);
        }

        /// <summary>
        /// A click, or a drag with the left button held, applies the chosen tool at the pixel.
        /// </summary>
        internal void OnPreviewMouse(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || e.X < 0 || e.Y < 0 || e.X >= WorldWidth || e.Y >= WorldHeight)
            {
                return;
            }
            if (pathTool.Checked)
            {
                demoLevel.AddTile(e.X, e.Y);
            }
            else if (baseTool.Checked)
            {
                demoLevel.AddBase(e.X, e.Y);
            }
            else if (spawnTool.Checked)
            {
                demoLevel.AddSpawnPoint(e.X, e.Y);
            }
            else if (eraseTool.Checked)
            {
                demoLevel.TryRemoveTileAt(e.X, e.Y);
            }
            preview.Invalidate();
        }

        internal void OnResetClick(object sender, EventArgs e)
        {
            demoLevel.Reset();
            preview.Invalidate();
        }

        /// <summary>
        /// The board is rebuilt with the new column count, keeping the painted tiles that still
        /// fit.
        /// </summary>
        internal void OnColumnsChanged(object sender, EventArgs e)
        {
            NumTilesX = (int)columns.Value;
            demoLevel.Resize(NumTilesX);
            preview.Invalidate();
        }
        #endregion

        #region Save and Open
        private void OnSaveClick(object sender, EventArgs e)
        {
            if (CheckedMapPath() == null)
            {
                return;
            }
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "Chronobot levels (*.level)|*.level";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        SaveLevel(dialog.FileName);
                    }
                    catch (Exception ex)
                    {
                        ShowMessage("Could not save " + dialog.FileName + ": " + ex.Message);
                    }
                }
            }
        }

        private void OnOpenClick(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Chronobot levels (*.level)|*.level";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        OpenLevel(dialog.FileName);
                    }
                    catch (Exception ex)
                    {
                        ShowMessage("Could not open " + dialog.FileName + ": " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// The painted map, or null after telling the user why it is no level (no base, or no
        /// spawn point).
        /// </summary>
        private MapPath CheckedMapPath()
        {
            try
            {
                return demoLevel.GetMapPath();
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Writes the painted map and the options to path as a .level file; a map without a base
        /// or a spawn point is refused with DemoLevel's message and nothing is written.
        /// </summary>
        internal void SaveLevel(string path)
        {
            MapPath mapPath = CheckedMapPath();
            if (mapPath == null)
            {
                return;
            }

            List<Victory> victories = new List<Victory>();
            foreach (UserControl row in victoryRows)
            {
                if (row.Checked)
                {
                    // KillWin, TimeWin and BossWin take their row's number; the others take none.
                    victories.Add((Victory)(row.N1 >= 0 ? Activator.CreateInstance(row.MyType, row.N1)
                                                        : Activator.CreateInstance(row.MyType)));
                }
            }
            List<Loss> losses = new List<Loss>();
            losses.Add(new DefaultLoss());

            List<Type> enemyTypes = new List<Type>();
            List<EnemyWave> waves = new List<EnemyWave>();
            foreach (UserControl row in enemyRows)
            {
                if (row.Checked)
                {
                    enemyTypes.Add(row.MyType);
                }
                if (ShowsOpened(row))
                {
                    waves.AddRange(opened.Waves.FindAll(w => w.TroopType == row.MyType));
                }
                else if (row.N2 > 0)
                {
                    EnemyWave wave = new EnemyWave();
                    wave.SpawnTimes = row.N1;
                    wave.WaveSize = row.N2;
                    wave.TroopType = row.MyType;
                    waves.Add(wave);
                }
            }
            List<Type> bombTypes = new List<Type>();
            foreach (UserControl row in bombRows)
            {
                if (row.Checked)
                {
                    bombTypes.Add(row.MyType);
                }
            }

            Level level = new Level(mapPath, NumTilesX, victories, losses, enemyTypes, bombTypes, briefing.Text);
            // An empty set would hold at once, and the game reads its first condition.
            if (victoryRows.All(ShowsOpened))
            {
                level.VicSetList.AddRange(opened.VicSetList);
            }
            else if (victories.Count > 0)
            {
                level.VicSetList.Add(new AndVicCondSet(victories));
            }
            level.LossSetList.Add(new AndLossCondSet(losses));
            level.Waves = waves;

            LevelSerializer.Save(level, path);
        }

        /// <summary>
        /// Loads a .level file onto the preview and shows its options in the rows.
        /// </summary>
        internal void OpenLevel(string path)
        {
            Level level = LevelSerializer.Load(path);

            // Setting the column count rebuilds the current board first; the level's board then
            // replaces it.
            columns.Value = level.NumTilesX;
            demoLevel.SetBoard(level.GetBoard);

            foreach (UserControl row in victoryRows)
            {
                row.Checked = false;
                row.N1 = 0;
            }
            foreach (AndVicCondSet set in level.VicSetList)
            {
                foreach (Victory victory in set.VicConds)
                {
                    UserControl row = RowOf(victoryRows, victory.GetType());
                    row.Checked = true;
                    if (victory is KillWin)
                    {
                        row.N1 = ((KillWin)victory).Req;
                    }
                    else if (victory is TimeWin)
                    {
                        row.N1 = ((TimeWin)victory).GetTimeReq();
                    }
                    else if (victory is BossWin)
                    {
                        row.N1 = ((BossWin)victory).NumBossesToDestroy;
                    }
                }
            }

            RowOf(enemyRows, typeof(Enemy)).Checked = level.HasDumbEnemy;
            RowOf(enemyRows, typeof(ScoutEnemy)).Checked = level.HasScoutEnemy;
            RowOf(enemyRows, typeof(ShootingEnemy)).Checked = level.HasShootingEnemy;
            RowOf(enemyRows, typeof(Boss)).Checked = level.HasBosses;
            foreach (UserControl row in enemyRows)
            {
                row.N1 = 0;
                row.N2 = 0;
            }
            // A row holds one wave, so of several waves of one type the last is shown.
            foreach (EnemyWave wave in level.Waves)
            {
                UserControl row = RowOf(enemyRows, wave.TroopType);
                row.N1 = wave.SpawnTimes;
                row.N2 = wave.WaveSize;
            }

            RowOf(bombRows, typeof(MagneticBomb)).Checked = level.EMEnabled;
            RowOf(bombRows, typeof(MotionDetectBomb)).Checked = level.ProximityEnabled;
            RowOf(bombRows, typeof(TeleportingBomb)).Checked = level.TeleportEnabled;
            RowOf(bombRows, typeof(Decoy)).Checked = level.DecoyEnabled;

            briefing.Text = level.Message;
            preview.Invalidate();

            opened = level;
            shownOnOpen.Clear();
            foreach (UserControl row in victoryRows.Concat(enemyRows))
            {
                shownOnOpen[row] = Shown(row);
            }
        }

        private static string Shown(UserControl row)
        {
            return row.Checked + " " + row.N1 + " " + row.N2;
        }

        /// <summary>
        /// Whether the row shows what OpenLevel put in it; false before a level is opened.
        /// </summary>
        private bool ShowsOpened(UserControl row)
        {
            string shown;
            return shownOnOpen.TryGetValue(row, out shown) && shown == Shown(row);
        }

        private static UserControl RowOf(UserControl[] rows, System.Type type)
        {
            foreach (UserControl row in rows)
            {
                if (row.MyType == type)
                {
                    return row;
                }
            }
            throw new ArgumentException("No row for " + type.Name);
        }
        #endregion
    }
}
