/*
 * Drives the two-player lobby, QR panels and several small rendering and UI helpers through engine
 * frames, and reads drawn textures back with ZXing to check what a QR code says. The lobby tests
 * start a TCP server and connect a client to it. They stop that server in finally so the port is
 * released whatever the outcome. The other tests build a few objects, run frames or seconds, and
 * check transforms, materials, activity and label text.
 */
using System.Net.Sockets;
using com.dordano.solvomex;
using JalmeVan;
using UnityEngine;
using Xunit;
using ZXing;

namespace Game.Tests
{
    public class SceneTests : GameTest
    {
        // Rows are bottom-up in the texture.
        static string Decode(Texture t)
        {
            var px = ((Texture2D)t).GetPixels32();
            var lum = new byte[px.Length];
            for (int i = 0; i < px.Length; i++)
                lum[i] = px[(t.height - 1 - i / t.width) * t.width + i % t.width].r;
            return new BarcodeReaderGeneric().Decode(new RGBLuminanceSource(lum, t.width, t.height, RGBLuminanceSource.BitmapFormat.Gray8))?.Text;
        }

        // The lobby on the main menu with its server started; the panel is closed.
        static (MainMenu, BarcodeCam) Lobby()
        {
            // Sets up the save, the network flag the SDK reads when it initializes, the server
            // object, and a main menu whose ready panel holds a BarcodeCam wired to its player
            // markers.
            LoadSave();
            GSDKJNI.InternalNetworkPlatform = true;
            SOLVOMEX.Instance.Initialize();
            Add<StartServer>("StartServer");
            var main = Add<MainMenu>("MainMenu");
            var panel = main.infinite2PReadyPanel = Obj("Ready2P", main.gameObject);
            panel.SetActive(false);
            var cam = panel.AddComponent<BarcodeCam>();
            cam.main = main;
            cam.p1 = Obj("P1", panel);
            cam.p2 = Obj("P2", panel);
            cam.p2bag = Obj("P2Bag", panel);
            cam.p2Joybag = Obj("P2JoyBag", panel);
            cam.p1Sprite = Add<UISprite>("P1Sprite", panel);
            // One frame lets the server and menu start before a test opens the panel.
            EngineHost.Frame();
            return (main, cam);
        }

        [Fact]
        public void LobbyShowsTheJoinCodeAndEntersWhenBothPlayersAreReady()
        {
            try
            {
                var (main, cam) = Lobby();
                // Opening the panel for level 3 draws exactly one texture, the camera's join code.
                // That code encodes the controller page on the local host at port 8080.
                main.OpenInfinite2PReadyPanel(3);
                EngineHost.Frame();
                Assert.Same(cam.encoded, Assert.Single(EngineHost.Drawn).texture);
                Assert.Equal("http://gamepad.example/egretTest/4/index.html?ip=127.0.0.1&port=8080", Decode(cam.encoded));

                // The center key readies player one only. A phone connecting on port 8080 readies
                // player two, and with both ready the Loading scene opens in two-player mode for
                // level 3.
                Tap(GameManager.DPAD_CENTER);
                Assert.True(cam.p1.activeSelf && !cam.p2.activeSelf);
                using var phone = new TcpClient("127.0.0.1", 8080);
                RunUntil(() => Application.loadedLevelName == "Loading");
                Assert.Equal((GameMode.INFINITE2P, 3, "normal01"), (GameManager.gamemode, GameManager.currentLevel, Global.LoadName));
            }
            finally
            {
                // Stops the listener so later tests can bind the port again.
                StartServer.tcpHelper.Stop();
            }
        }

        [Fact]
        public void PhoneThatHungUpNoLongerReadiesPlayerTwo()
        {
            try
            {
                var (main, cam) = Lobby();
                main.OpenInfinite2PReadyPanel(3);
                // The client connects and is disposed when the block ends. The server drops it
                // from its pool, and reopening the panel no longer shows player two.
                using (var phone = new TcpClient("127.0.0.1", 8080))
                    RunUntil(() => cam.p2.activeSelf);
                RunUntil(() => StartServer.tcpHelper.clientPool.Count == 0);
                cam.gameObject.SetActive(false);
                main.OpenInfinite2PReadyPanel(3);
                EngineHost.Frame();
                Assert.False(cam.p2.activeSelf);
            }
            finally
            {
                StartServer.tcpHelper.Stop();
            }
        }

        [Fact]
        public void QrPanelDrawsItsUrlOrABlankSquare()
        {
            // One panel has a URL and one has none. Both draw a texture: the first decodes to its
            // URL, the second holds no code, and the first rect is 480 high.
            Add<QRCodeUI>("QR").url = "http://pay.example/order?id=7";
            Add<QRCodeUI>("Blank");
            EngineHost.Frame();
            Assert.Equal(2, EngineHost.Drawn.Count);
            Assert.Equal("http://pay.example/order?id=7", Decode(EngineHost.Drawn[0].texture));
            Assert.Null(Decode(EngineHost.Drawn[1].texture));
            Assert.Equal(480f, EngineHost.Drawn[0].rect.height);
        }

        [Fact]
        public void RenderHelpersSetOrderRotationRopeScrollAndSpin()
        {
            // meshrenderOrder gives order 5 to its own renderer and to its child's;
            // meshrenderOrderN gives 7 only to its own, leaving the child at 0.
            var group = Obj("Group");
            var groupRenderer = group.AddComponent<MeshRenderer>();
            var inner = Obj("Inner", group).AddComponent<MeshRenderer>();
            group.AddComponent<meshrenderOrder>().order = 5;
            var one = Obj("One");
            var oneRenderer = one.AddComponent<MeshRenderer>();
            var oneChild = Obj("Child", one).AddComponent<MeshRenderer>();
            one.AddComponent<meshrenderOrderN>().order = 7;
            var still = Add<dontRotate>("Still");
            still.eular = new Vector3(0, 0, 30);
            var wheel = Add<Wheel>("Wheel");
            var rope = Add<ropeRoot>("Rope");
            rope.linerenderer = rope.gameObject.AddComponent<LineRenderer>();
            var water = Obj("Water");
            var material = water.AddComponent<MeshRenderer>().material;
            water.AddComponent<UvTexture>();
            EngineHost.Frame();
            Assert.Equal((5, 5, 7, 0), (groupRenderer.sortingOrder, inner.sortingOrder, oneRenderer.sortingOrder, oneChild.sortingOrder));

            // dontRotate puts z back to 30 after the rotation. The wheel turns to 10 degrees in
            // five frames to the left, and ten frames to the right take it 20 back to −10, read as
            // 350.
            still.transform.Rotate(new Vector3(0, 0, 90));
            wheel.SetDir(global::Dir.LEFT);
            EngineHost.Frame(5);
            Assert.Equal(30f, still.transform.eulerAngles.z);
            Assert.Equal(10f, wheel.transform.eulerAngles.z, 3);
            wheel.SetDir(global::Dir.RIGHT);
            EngineHost.Frame(10);
            Assert.Equal(350f, wheel.transform.eulerAngles.z, 3);

            // setPos writes the two points as the ends of the line.
            rope.setPos(Vector3.one, Vector3.one * 2);
            Assert.Equal((Vector3.one, Vector3.one * 2), (rope.linerenderer.GetPosition(0), rope.linerenderer.GetPosition(1)));

            Assert.Equal(0f, material.mainTextureOffset.x);
            // UvTexture scrolls only while visible. Two frames move the offset by −0.02 on x and
            // 0.02 on y, and once it is invisible two more frames leave it unchanged.
            water.SendMessage("OnBecameVisible");
            EngineHost.Frame(2);
            Assert.Equal(-0.02f, material.mainTextureOffset.x, 4);
            Assert.Equal(0.02f, material.mainTextureOffset.y, 4);
            water.SendMessage("OnBecameInvisible");
            EngineHost.Frame(2);
            Assert.Equal(-0.02f, material.mainTextureOffset.x, 4);
        }

        [Fact]
        public void HidingNoteAndTweenedPanelReplayOnEachShow()
        {
            // WaitHiding hides its object on the first frame. Each time the object is shown again
            // its sound plays, it is still shown at 0.9 seconds, and it is hidden by 1.1 seconds.
            var note = Obj("Note");
            var sound = note.AddComponent<AudioSource>();
            note.AddComponent<WaitHiding>().time = 1;
            EngineHost.Frame();
            Assert.False(note.activeSelf);
            sound.Stop();
            note.SetActive(true);
            Assert.True(sound.isPlaying);
            EngineHost.Run(0.9f);
            Assert.True(note.activeSelf);
            EngineHost.Run(0.2f);
            Assert.False(note.activeSelf);

            // The scale tween has finished by 1.1 seconds. Hiding the panel resets its scale to
            // one and its sprite alpha to 0 and re-enables both tweens, so showing it again
            // restarts the scale from near zero.
            var panel = Obj("Panel");
            var scale = panel.AddComponent<TweenScale>();
            scale.from = Vector3.zero;
            scale.to = new Vector3(2, 2, 2);
            var sprite = panel.AddComponent<UISprite>();
            var alpha = panel.AddComponent<TweenAlpha>();
            var control = panel.AddComponent<TweenScaleControlUI>();
            control.tweenalpha = alpha;
            control.uisprite = sprite;
            EngineHost.Run(1.1f);
            Assert.False(scale.enabled);
            panel.SetActive(false);
            Assert.Equal((Vector3.one, 0f, true, true), (panel.transform.localScale, sprite.alpha, scale.enabled, alpha.enabled));
            panel.SetActive(true);
            EngineHost.Frame();
            Assert.True(panel.transform.localScale.x < 0.1f);
        }

        [Theory]
        [InlineData(false, false, 6, null, "买￥6!")]
        [InlineData(true, false, 20, null, "买￥15!")]
        [InlineData(true, false, 4, null, "买￥3!")]
        [InlineData(false, true, 4, null, "买￥2!")]
        [InlineData(false, true, 20, null, "买￥20!")]
        [InlineData(false, false, 6, "金豆", "买12金豆!")]
        public void PriceLabelFollowsTheLimitAndTheExchange(bool limit15, bool limit2, int rmb, string exchange, string text)
        {
            // Cases: with no limit 6 shows as it is. The 15 limit turns 20 into 15 and 4 into 3.
            // The 2 limit turns 4 into 2 and leaves 20. An exchange name at rate 50 shows 6 as 12
            // in that currency. In every case the hidden object is switched off and the shown one
            // on.
            GameManager.isLimitCost15 = limit15;
            GameManager.isLimitCost2 = limit2;
            GSDKJNI.ExchangeName = exchange;
            GSDKJNI.ExchangeRate = 50;
            SOLVOMEX.Instance.Initialize();
            var label = Add<CyberChangeLabel>("Price");
            label.hiden = Obj("Hidden");
            label.show = Obj("Shown");
            label.show.SetActive(false);
            label.priceUnit = Add<UILabel>("Unit");
            label.rmb = rmb;
            label.startStr = "买";
            label.endStr = "!";
            EngineHost.Frame();
            Assert.Equal((text, false, true), (label.priceUnit.text, label.hiden.activeSelf, label.show.activeSelf));
        }
    }
}
