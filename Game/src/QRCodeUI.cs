/*
 * Turns the url set in the inspector into a QR code once, in Start, and draws it on screen each
 * GUI pass while isNeedShow is true. Changing url after Start leaves the drawn image as it was.
 */
using UnityEngine;
using ZXing;
using ZXing.QrCode;

public class QRCodeUI : MonoBehaviour
{
    private Texture2D encoded;      //二维码图片
    public string url;             //地址信息
    public bool isNeedShow = true;    //是否显示到图片上
    void Start()
    {
        //创建图片大小
        encoded = new Texture2D(256, 256);
        // If url is null or empty, the texture keeps its blank contents and is still drawn.
        if (!string.IsNullOrEmpty(url))
        {
            var color32 = Encode(url, encoded.width, encoded.height);
            encoded.SetPixels32(color32);
            encoded.Apply();
        }
    }
    void Update()
    {
        
    }
    void OnGUI()
    {

        if (isNeedShow)
        {
           // Both sides use the screen width to keep the image square; on a 1280-wide screen the
           // square is 320 pixels, placed at x near 492.
           GUI.DrawTexture(new Rect((Screen.width / 2.6f), Screen.height / 2.5f, Screen.width / 4, Screen.width / 4), encoded);
        }
    }
    

    //创建二维码
    private Color32[] Encode(string textForEncoding, int width, int height)
    {
        // Width and height come from the texture, so the returned pixel array is exactly the size
        // SetPixels32 expects.
        var writer = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new QrCodeEncodingOptions
            {
                Height = height,
                Width = width
            }
        };
        return writer.Write(textForEncoding);
    }
}
