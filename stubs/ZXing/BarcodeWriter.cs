// Stand-in for the engine build of ZXing.Net's BarcodeWriter: encodes through ZXing.Net and gives the code as engine pixels.
using UnityEngine;

namespace ZXing
{
    public class BarcodeWriter : BarcodeWriterGeneric
    {
        // Black and white pixels, rows bottom-up as the engine's textures hold them.
        public Color32[] Write(string contents)
        {
            var m = Encode(contents);
            var pixels = new Color32[m.Width * m.Height];
            for (int y = 0; y < m.Height; y++)
                for (int x = 0; x < m.Width; x++)
                    pixels[(m.Height - 1 - y) * m.Width + x] = m[x, y] ? new Color32(0, 0, 0, 255) : new Color32(255, 255, 255, 255);
            return pixels;
        }
    }
}
