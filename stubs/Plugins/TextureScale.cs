// Stands in for the TextureScale helper script: resizes a texture in place by bilinear sampling.
using System;
using UnityEngine;

public static class TextureScale
{
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        int w = tex.width, h = tex.height;
        Color[] src = tex.GetPixels();
        Color[] dst = new Color[newWidth * newHeight];
        float rx = newWidth > 1 ? (w - 1f) / (newWidth - 1) : 0, ry = newHeight > 1 ? (h - 1f) / (newHeight - 1) : 0;
        for (int y = 0; y < newHeight; y++)
        {
            float fy = y * ry;
            int y0 = (int)fy, y1 = Math.Min(y0 + 1, h - 1);
            for (int x = 0; x < newWidth; x++)
            {
                float fx = x * rx;
                int x0 = (int)fx, x1 = Math.Min(x0 + 1, w - 1);
                Vector4 top = Vector4.Lerp(src[y0 * w + x0], src[y0 * w + x1], fx - x0);
                Vector4 bottom = Vector4.Lerp(src[y1 * w + x0], src[y1 * w + x1], fx - x0);
                dst[y * newWidth + x] = Vector4.Lerp(top, bottom, fy - y0);
            }
        }
        tex.Reinitialize(newWidth, newHeight);
        tex.SetPixels(dst);
        tex.Apply();
    }
}
