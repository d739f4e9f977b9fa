/*
 * Shows a two-player ready screen: a QR code carrying this device's Wi-Fi address that a phone
 * scans to join as player two, plus ready markers for both players. Start reads the IP, builds the
 * static QR text and picks which player-two panel and player-one sprite to show from GameManager
 * flags. While the static isNeedShow flag is set, Update re-encodes the QR into the texture and
 * sets each player's ready flag from key presses, a TCP client connection or the public
 * P1Ready/P2Ready calls. Once both flags are set it starts the game and disables itself, and
 * OnEnable clears them for the next visit.
 */
using UnityEngine;
using ZXing;
using ZXing.QrCode;
using UnityEngine.UI;

public class BarcodeCam : MonoBehaviour {



    public MainMenu main;

    public Image image;

    public static bool isNeedShow = false;

    public Texture2D encoded;

    void Start () {
        ip = StartServer.getwifiip();
        encoded = new Texture2D(256, 256);

        //  这个地址方便兼容PC测试工具
        Lastresult = "http://gamepad.example/egretTest/4/index.html?ip=" + ip + "&port=8080";


        if (GameManager.ShowJoystickP2Control)
        {
            p2bag.SetActive(false);
            p2Joybag.SetActive(true);
        }
        else {
            p2bag.SetActive(true);
            p2Joybag.SetActive(false);
        }


        if (GameManager.showFightTouchButtons)
        {
            p1Sprite.spriteName = "1Penter_2";
            PHONELabel.SetActive(true);
            TVSprite.SetActive(false);
        }
        else {
            p1Sprite.spriteName = "1Penter";
        }


    }

    void OnEnable()
    {
        // Update leaves both flags true when it disables this object, so without this reset a
        // re-enabled screen would enter the game again on its first frame.
        p1ready = p2ready = false;
        p1.SetActive(false);
        p2.SetActive(false);
    }

    public void OpenClosePic(bool b) {
        // isNeedShow is static, so this switches Update and OnGUI for every BarcodeCam at once.
        isNeedShow = b;
    }

    public static string Lastresult;




    /// <summary>
    /// ZXing returns one Color32 per pixel, e.g. 256 by 256 gives 65536 entries, which matches the
    /// texture size so SetPixels32 can fill it.
    /// </summary>
    private static Color32[] Encode(string textForEncoding, int width, int height) {
        var writer = new BarcodeWriter {
            Format = BarcodeFormat.QR_CODE,
            Options = new QrCodeEncodingOptions {
                Height = height,
                Width = width
            }
        };
        return writer.Write(textForEncoding);
    }

    public GameObject p1;
    public GameObject p2;
    public GameObject p2Joy;
    public GameObject p2bag;
    public GameObject p2Joybag;

    private bool p1ready = false;
    private bool p2ready = false;

    private string ip;

    public  UISprite p1Sprite;

    public GameObject PHONELabel;
    public GameObject TVSprite;


	void Update () {



        if (isNeedShow)
        {
            if (!GameManager.ShowJoystickP2Control)
            {
                if (Lastresult != null)
                {
                    // Lastresult does not change after Start, so this redraws the same code on
                    // each frame while the QR is shown.
                    var color32 = Encode(Lastresult, encoded.width, encoded.height);
                    encoded.SetPixels32(color32);
                    encoded.Apply();
                }
            }



            if (Input.GetKeyDown(GameManager.DPAD_CENTER) ||
                Input.GetKeyDown(KeyCode.JoystickButton0) ||
                Input.GetKeyDown(KeyCode.Keypad0)
                )
            {
                p1.SetActive(true);
                p1ready = true;
            }



            // Any open connection in the TCP client pool counts as player two joining, as do
            // either of the two joystick buttons.
            if (StartServer.tcpHelper.clientPool.Count > 0 || Input.GetKeyDown(KeyCode.JoystickButton11) || Input.GetKeyDown(KeyCode.JoystickButton1))
            {
                if (!GameManager.ShowJoystickP2Control)
                {
                    p2.SetActive(true);
                }
                else {
                    p2Joy.SetActive(true);
                }
                p2ready = true;
            }


            // The flags may be set in any order and in different frames, including through P1Ready
            // and P2Ready.
            if (p1ready && p2ready)
            {
                main.EnterGameNoHeart();
                gameObject.SetActive(false);
            }



        }


	}



    public void P1Ready() {
        p1.SetActive(true);
        p1ready = true;
    }

    public void P2Ready() {
        if (!GameManager.ShowJoystickP2Control)
        {
            p2.SetActive(true);
        }
        else {
            p2Joy.SetActive(true);
        }
        p2ready = true;
    }



    void OnGUI()
    {
        if (isNeedShow && !GameManager.ShowJoystickP2Control && !p2ready)
        {
            // For a 1920 by 1080 screen this gives x near 753 + 417 = 1170, y = 432 and a
            // 320-pixel square, since both sides use the screen width.
            GUI.DrawTexture(new Rect(  (Screen.width / 2.55f) + (Screen.width / 4.6f)  , Screen.height / 2.5f, Screen.width / 6, Screen.width / 6), encoded);
        }
    }

}
