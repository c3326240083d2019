// Stand-in for Unity's ScreenCapture (not the engine): nothing is drawn here, so a screenshot is a blank (grey, 8x8) JPEG image.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            var jpeg = new List<byte> { 0xFF, 0xD8, 0xFF, 0xDB, 0x00, 0x43, 0x00 };
            for (int i = 0; i < 64; i++) jpeg.Add(1);
            jpeg.AddRange(new byte[] { 0xFF, 0xC0, 0x00, 0x0B, 0x08, 0x00, 0x08, 0x00, 0x08, 0x01, 0x01, 0x11, 0x00 });
            // One Huffman table each for DC and AC, a single one-bit code: DC difference 0, end of block.
            foreach (byte table in new byte[] { 0x00, 0x10 })
            {
                jpeg.AddRange(new byte[] { 0xFF, 0xC4, 0x00, 0x14, table, 1 });
                jpeg.AddRange(new byte[15]);
                jpeg.Add(0);
            }
            jpeg.AddRange(new byte[] { 0xFF, 0xDA, 0x00, 0x08, 0x01, 0x01, 0x00, 0x00, 0x3F, 0x00, 0x3F, 0xFF, 0xD9 });
            File.WriteAllBytes(filename, jpeg.ToArray());
        }
    }
}
