/*
 * Plays the game end to end through the host's text commands. Each test boots it with
 * Program.SetUp, then feeds waits, taps, clicks and mouse moves through Do. It then checks the
 * active scene name, texts, slider values, sounds and ramen bits, which it finds by object name.
 * GoTo and MoveOnTo skip to a wanted scene by asking StateManager.instance for the next state and
 * waiting 0.1 seconds, because a scene load is only queued and is applied at the end of a frame.
 * The helpers are static and look objects up across the whole engine, so they rely on EngineTest
 * resetting that single global state around each test and on tests not running in parallel.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace WELVIZO.Tests
{
    /// <summary>The game as the example host plays it: its scenes, its states and its typed commands.</summary>
    public class GameTests : EngineTest
    {
        /// <summary>
        /// Empty until the first scene is built, since SceneManager starts with a scene named "".
        /// </summary>
        static string Scene => SceneManager.GetActiveScene().name;
        /// <summary>
        /// Each space separates one argument, so "mouse 960 540" reaches the host as the three
        /// words mouse, 960 and 540.
        /// </summary>
        static void Do(string command) => Program.Command(command.Split(' '));
        /// <summary>
        /// First throws when no live object has the name, so a missing object fails at the lookup.
        /// When several objects share the name, whichever comes first is used.
        /// </summary>
        static GameObject Find(string name) => UnityEngine.Object.FindObjectsOfType<GameObject>().First(g => g.name == name);
        static string Text(string name) => Find(name).GetComponent<TextMeshProUGUI>().text;
        static RamenBit[] Bits() => UnityEngine.Object.FindObjectsOfType<RamenBit>();

        /// <summary>Boots the game, waits out the splash and moves on the way a finished state does.</summary>
        static void GoTo(string scene)
        {
            Program.SetUp();
            // 3.1 seconds is past the splash, which the first test shows ends between 2.8 and 3.1
            // seconds into the game.
            Do("wait 3.1");
            MoveOnTo(scene);
        }

        static void ThenScene(string command, string scene)
        {
            Do(command);
            // The extra 0.1 seconds lets the queued scene load run before the name is checked.
            Do("wait 0.1");
            Assert.Equal(scene, Scene);
        }

        static void MoveOnTo(string scene)
        {
            // Moves one state at a time, so each scene in between is built and torn down on the
            // way.
            while (Scene != scene)
            {
                StateManager.instance.TransitionToNextState();
                Do("wait 0.1");
            }
        }

        [Fact]
        public void StatesFlowFromTheSplashRoundAndBackToTheMenu()
        {
            var log = new StringWriter();
            TextWriter console = Console.Out;
            // Console output is captured so the "Completed transition" lines can be counted. The
            // finally block restores the real writer even when an assertion fails.
            Console.SetOut(log);
            try
            {
                Program.SetUp();
                Do("wait 2.8");
                Assert.Equal("", Scene);
                Do("wait 0.3");
                Assert.Equal("Menu", Scene);
                ThenScene("click", "Hammer");
                // A second click must still leave the Hammer scene active.
                ThenScene("click", "Hammer");

                MoveOnTo("Gluing");
                Do("tap StartButton");
                // The Gluing round has to end, and fill in its end text, within 5.1 seconds of the
                // tap.
                Do("wait 5.1");
                Assert.NotEqual("", Text("GameEndText"));
                ThenScene("tap StartButton", "Scoring");
                ThenScene("click", "Menu");
            }
            finally
            {
                Console.SetOut(console);
            }
            // Lines are split on '\n' only, so any '\r' left at a line's end is removed by the
            // Trim below.
            string[] transitions = log.ToString().Split('\n').Where(l => l.StartsWith("Completed transition")).ToArray();
            Assert.Equal("Completed transition to state: MenuState", transitions.First().Trim());
            // Eight transitions in all, from the first one into MenuState to the one back to the
            // menu after scoring.
            Assert.Equal(8, transitions.Length);
        }

        [Fact]
        public void AMiniGameRoundRunsItsTimerAndItsButtonMovesOn()
        {
            GoTo("Hammer");
            Assert.Equal("Hammer Time", Text("Title"));
            Assert.StartsWith("Hold the button", Text("Description"));
            var manager = UnityEngine.Object.FindObjectOfType<MiniGameManagerBase>();
            Do("tap StartButton");
            Assert.Equal(MiniGameManagerBase.MiniGameState.GameInProgress, manager.GameState);
            Do("wait 7.5");
            // The slider reads about 0.5 after 7.5 seconds and 0 after 15.1, which fits a timer
            // that empties over about 15 seconds.
            Assert.InRange(Find("TimeSlider").GetComponent<Slider>().value, 0.45f, 0.55f);
            Do("wait 7.6");
            Assert.Equal(0, Find("TimeSlider").GetComponent<Slider>().value);
            Assert.Equal(MiniGameManagerBase.MiniGameState.PostGame, manager.GameState);
            Assert.Contains(Text("GameEndText"), new[] { "Well done!", "Not bad at all.", "The ramen will remember this." });
            // The UI animator must have received TransitionOut and then TransitionIn, in that
            // order.
            Assert.Equal(new[] { "TransitionOut", "TransitionIn" }, Find("MiniGameUI").GetComponent<Animator>().triggers);
            ThenScene("tap StartButton", "Dropping");
        }

        [Fact]
        public void TheMenuPlaysItsMusicInALoop()
        {
            GoTo("Menu");
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.loop && a.clip.name == "MenuMusic");
        }

        [Fact]
        public void TheHammerBreaksBitsByPowerAndKeepsTheRest()
        {
            GoTo("Hammer");
            Do("tap StartButton");
            Do("mouse 960 540");
            Do("mousedown");
            Do("wait 0.7");
            // A 0.7-second charge is too weak: the whole Ramen(Clone) stays unbroken.
            Do("mouseup");
            Do("wait 0.5");
            Assert.Equal(new[] { "Ramen(Clone)" }, RamenManager.instance.RamenBits.Select(b => b.name));

            Do("mousedown");
            Do("wait 1.2");
            // A 1.2-second charge breaks it once, into RamenA and RamenB, and plays the Thud
            // sound.
            Do("mouseup");
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.clip.name == "Thud");
            Do("wait 0.5");
            Assert.Equal(new[] { "RamenA", "RamenB" }, RamenManager.instance.RamenBits.Select(b => b.name).OrderBy(n => n));

            Do("mousedown");
            Do("wait 2.6");
            // A 2.6-second charge breaks both halves again, leaving the four grandchildren.
            Do("mouseup");
            Do("wait 1");
            string[] left = RamenManager.instance.RamenBits.Select(b => b.name).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "RamenAA", "RamenAB", "RamenBA", "RamenBB" }, left);
            Assert.All(Bits(), b => Assert.InRange(b.transform.position.y, 0.05f, 0.2f));

            Do("wait 15");
            // After 15 more seconds the round is over, and the hammer's collected list holds
            // exactly the bits that were left.
            Assert.Equal(left, Program.hammer.BitsCollected.OrderBy(n => n));
        }

        [Fact]
        public void AFullChargeBreaksOnEverySplit()
        {
            GoTo("Hammer");
            Do("tap StartButton");
            // Bits not yet broken off sit inactive inside the whole ramen, hence the search that
            // includes inactive children.
            Transform ab = RamenManager.instance.RamenBits[0].GetComponentsInChildren<RamenBit>(true).First(b => b.name == "RamenAB").transform;
            RamenBit aba = UnityEngine.Object.Instantiate(Resources.Load<RamenBit>("Ramen/RamenAA"), ab);
            aba.name = "RamenABA";
            // RamenABA is added, hidden, as the only child of RamenAB, one level deeper than the
            // loaded ramen goes.
            aba.gameObject.SetActive(false);
            Do("mouse 960 540");
            Do("mousedown");
            Do("wait 2.6");
            Do("mouseup");
            Do("wait 1");
            // The full charge keeps splitting while bits have children. RamenAB gives way to its
            // single child RamenABA, while RamenAA, RamenBA and RamenBB stay whole.
            Assert.Equal(new[] { "RamenAA", "RamenABA", "RamenBA", "RamenBB" }, RamenManager.instance.RamenBits.Select(b => b.name).OrderBy(n => n));
        }

        [Fact]
        public void DroppingLetsBitsFallOneByOneAndRecordsEachOnce()
        {
            GoTo("Hammer");
            // RamenA is queued twice, so three bits fall, but only two names are expected in the
            // record.
            foreach (string bit in new[] { "RamenA", "RamenAA", "RamenA" }) Program.hammer.AddBit(Resources.Load<RamenBit>("Ramen/" + bit));
            StateManager.instance.TransitionToNextState();
            Do("wait 0.1");
            Do("tap StartButton");
            Do("mousedown");
            Assert.Single(Bits());
            // The falling bit starts at less than half size; by the end, every bit is at full
            // size.
            Assert.True(Bits()[0].transform.localScale.x < 0.5f);
            Do("wait 0.3");
            // A second bit follows after 0.3 seconds, and the third comes within another 2.
            Assert.Equal(2, Bits().Length);
            Do("wait 2");
            Assert.Equal(3, Bits().Length);
            // The repeated RamenA is recorded once, and the names keep the order of the first
            // drops.
            Assert.Equal(new[] { "RamenA", "RamenAA" }, Program.dropping.RamenTransformList.Select(t => t.bitName));
            Assert.All(Bits(), b => Assert.Equal(Vector3.one, b.transform.localScale));
        }

        [Fact]
        public void SandingFollowsTheMouseOntoTheVaseAndGrowsWithSpeed()
        {
            GoTo("Sanding");
            var filling = UnityEngine.Object.FindObjectOfType<RamenFilling>();
            Do("tap StartButton");
            Do("mouse 960 540");
            Do("mousedown");
            Do("wait 0.3");
            // After 0.3 seconds the sander rests 0.4 units from the vase, to two places, but
            // nothing is sanded while the mouse stands still.
            Assert.Equal(0.4f, Vector3.Distance(Find("Sander").transform.position, Find("Vase").transform.position), 2);
            Assert.Equal(0, filling.GetSandingCompletion());
            Assert.True(Find("Sander").GetComponent<ParticleSystem>().isPlaying);

            // The first move goes 40 pixels right. The second goes 80 pixels back with a smaller
            // last number, and it must add more sanding than the first.
            Do("mouse 1000 540 1");
            float slow = filling.GetSandingCompletion();
            Do("mouse 920 540 0.5");
            float fast = filling.GetSandingCompletion() - slow;
            Assert.True(slow > 0 && fast > slow, $"slow {slow}, fast {fast}");
            Assert.True(Find("Sander").GetComponent<AudioSource>().volume > 0);
        }

        [Fact]
        public void PaintingSpraysTheFillingUnderTheCan()
        {
            GoTo("Painting");
            Do("tap StartButton");
            Do("mouse 960 540");
            // At the point 960, 540 the can sits at (0, 0, -1).
            Assert.Equal(new Vector3(0, 0, -1), Find("SprayCan").transform.position);
            Do("mousedown");
            Do("mouse 1000 560 0.5");
            Color painted = Find("Filling").GetComponent<Renderer>().material.color;
            // Spraying must leave red at 1 and pull green below 0.95.
            Assert.True(painted.r == 1 && painted.g < 0.95f, painted.ToString());
            Assert.True(Find("SprayCan").GetComponent<ParticleSystem>().isPlaying);
        }

        [Fact]
        public void TheHammerFollowsTheMouse()
        {
            GoTo("Hammer");
            Do("mouse 960 540");
            Vector3 centre = Find("Hammer").transform.position;
            // At 960, 540 the hammer sits 1 unit from the camera, to three places. Moving the
            // mouse 480 pixels right must shift it more than 0.2 units right.
            Assert.Equal(1f, Vector3.Distance(centre, Find("Main Camera").transform.position), 3);
            Do("mouse 1440 540");
            Assert.True(Find("Hammer").transform.position.x > centre.x + 0.2f);
        }
    }
}
