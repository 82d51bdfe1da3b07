/*
 * Each test drives the LevelEditor scene only through scripted GUI commands given to Run: clicks
 * at pixel positions, drags, key chars and Escape. It then reads back the world positions of the
 * editor's child colliders and the editor's chunk list. The constructor loads the scene before
 * every test. The expected values imply a view where one grid cell spans 50 pixels: x 200 gives
 * cell x 0.5, 400 gives 4.5 and 600 gives 8.5, while y rises by one cell for each 50 pixels upward
 * on screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Job 16: the grid level editor, driven by GUI events.</summary>
    public class Editor : Play
    {
        /// <summary>
        /// The tool is looked up by name on every access, so each read sees the editor's current
        /// state.
        /// </summary>
        private LevelEditor Tool { get { return Find("LevelEditor").GetComponent<LevelEditor>(); } }
        /// <summary>
        /// The order follows GetComponentsInChildren, and the checks that use Blocks.Last() depend
        /// on it.
        /// </summary>
        private Vector3[] Blocks { get { return Tool.GetComponentsInChildren<Collider>().Select(c => c.transform.position).ToArray(); } }

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a freshly loaded
        /// editor.
        /// </summary>
        public Editor() { Run("load Level Editor"); }

        [Fact]
        public void ClicksPaintRotateAndDeleteBlocksInChunksMadeAsNeeded()
        {
            // A second click on the same pixel must not add a block. The block at z -0.5 falls in
            // the chunk centred at z -5.
            Run("gui click 400 300", "gui click 400 300");
            Assert.Equal(new[] { new Vector3(4.5f, 4.5f, -0.5f) }, Blocks);
            Assert.Equal(new Vector3(5, 5, -5), Tool.Chunks[0].center);
            Assert.Equal(48, GL.vertices.Count);
            Run("gui char c", "gui click 400 300");
            // The last argument is a precision: both values are rounded to 2 decimal places before
            // they are compared.
            Assert.Equal(180f, Tool.GetComponentsInChildren<Collider>()[0].transform.eulerAngles.y, 2);
            Run("gui char c", "gui click 400 300", "gui char c", "gui click 400 300", "gui click 400 300");
            // After all these mode presses and clicks, exactly one block and one chunk must
            // remain, so no extra chunk is left behind.
            Assert.Single(Blocks);
            Assert.Single(Object.FindObjectsOfType<LevelEditorChunk>());
        }

        [Fact]
        public void BrushRaycastAndLayerModesPlaceWhereTheyShould()
        {
            // Pressing b twice turns brush mode on and off again. The click and the two drags at
            // 200, 250 and 300 pixels fill three cells in a row.
            Run("gui char b", "gui click 200 300", "gui drag 250 300", "gui drag 300 300", "gui char b");
            Assert.Equal(new[] { 0.5f, 1.5f, 2.5f }, Blocks.Select(b => b.x));
            Run("gui char m", "gui click 250 300", "gui click 250 300 ctrl");
            Assert.Equal(new Vector3(1.5f, 4.5f, -1.5f), Blocks.Last());
            // The brush made three blocks, and one of the two clicks in this mode adds a fourth.
            Assert.Equal(4, Blocks.Length);
            Run("gui char m", "gui char -", "gui char =", "gui click 600 300");
            Assert.Equal(new Vector3(8.5f, 4.5f, 0.5f), Blocks.Last());
            // The centres at z -5 and z 5 are 10 apart. The new block at z 0.5 therefore lands in
            // a second chunk, made for it.
            Assert.Equal(new Vector3(5, 5, 5), Tool.Chunks[1].center);
            Run("gui char -", "gui char -", "gui click 600 200");
            // Pixel y 200 is 100 pixels above 300, which is two cells, so y moves from 4.5 to 6.5.
            Assert.Contains(new Vector3(8.5f, 6.5f, -0.5f), Blocks);
            Run("gui key Escape", "gui click 700 100");
            // Three brush blocks plus one block each at 297, 300 and 303 make 6, so the click
            // after Escape must place nothing.
            Assert.Equal(6, Blocks.Length);
        }

        [Fact]
        public void RefreshAndCleanRebuildThePaintedCellsAndInfoLogsThem()
        {
            Run("gui click 400 300", "gui click 600 300", "call LevelEditor Refresh", "call LevelEditor Clean");
            // Both clicked cells lie at z -0.5, so after Refresh and Clean both are counted in the
            // first chunk.
            Assert.Equal(2, Tool.Chunks[0].cellCount);
            Run("gui char c", "gui char c", "gui click 400 300");
            // The click after two c presses removes one of the two cells.
            Assert.Equal(1, Tool.Chunks[0].cellCount);
            System.IO.StringWriter log = new System.IO.StringWriter();
            // Console output is captured so that the Info report can be searched. Standard output
            // is restored before the assertion, with AutoFlush so later writes still appear.
            System.Console.SetOut(log);
            Run("call LevelEditor Info");
            System.Console.SetOut(new System.IO.StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
            Assert.Contains("0 Chunk - 0 Empty Cells", log.ToString());
        }
    }
}
